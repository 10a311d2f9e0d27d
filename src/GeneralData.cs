/// <summary>
/// Hero save record; the myatt lengths give the fixed sizes of its arrays.
/// </summary>
public struct WarriorSaveData
{
	public ushort npcId;
	public ushort level;
	public byte star;
	public uint exp;
	[myatt(8)]
	public uint[] trainningValue;
	public byte trainningTimes;
	[myatt(7)]
	public ushort[] skillLv;
	public uint Fighting;
	[myatt(15)]
	public byte[] PillsUsed;

	/// <summary>
	/// Returns a new default value, not a copy of this record's fields.
	/// </summary>
	public WarriorSaveData Copy()
	{
		WarriorSaveData ret = new WarriorSaveData();
		return ret;
	}

	public EWeapon WeaponType
	{
		get
		{
			// The hero lookup key is npcId cut to a byte, so ids above 255 wrap around.
			HeroData hero;
			if (!Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)npcId, out hero))
			{
				return EWeapon.None;
			}

			return hero.Weapon;
		}
	}
}

/// <summary>
/// Hit result bits: dodge 1, critical 2, block 3, resist 4, destiny 5, also reachable through
/// EHitFlag.
/// </summary>
public struct HitFlag
{
	public byte flag;

	public HitFlag(byte flag)
	{
		this.flag = flag;
	}

	public bool m_Dodge { get { return Function.GetFlag(this.flag, 1); } }
	public bool m_Critical { get { return Function.GetFlag(this.flag, 2); } }
	public bool m_Block { get { return Function.GetFlag(this.flag, 3); } }
	public bool m_Resist { get { return Function.GetFlag(this.flag, 4); } }
	public bool m_Destiny { get { return Function.GetFlag(this.flag, 5); } }

	public bool this[EHitFlag eFlag]
	{
		get
		{
			return Function.GetFlag(flag, (int)eFlag);
		}

		set
		{
			flag = Function.SetFlag(flag, (int)eFlag, value);
		}
	}
}

public class SkillHotKey
{
	public ushort[] skillId = new ushort[4];
}

public class BlackGoods
{
	public ushort[] items = new ushort[8];
}

public class BuyRecord
{
	public byte[] items = new byte[60];
}

public class VipBuyRecords
{
	public byte[] items = new byte[20];
}

public class GemBag
{
	public ushort[] gemNum = new ushort[220];
}
