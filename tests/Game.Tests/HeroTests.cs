using System.Collections.Generic;
using Xunit;

// Heroes: a recruit starts at its hero's lowest rank with the bag the server sends; the roster
// lists the team first, then by level times star; gems of one kind go once on a hero, Dex and
// Dodge twice.
public class HeroTests
{
	// A hero's six equipment slots as the server writes them, 39 bytes each, gems at byte 16.
	static byte[] EquipBag(params int[] gems)
	{
		byte[] bag = new byte[6 * 39];
		for (int i = 0; i < gems.Length; i += 3)
		{
			int at = gems[i] * 39 + 16 + gems[i + 1] * 2;
			bag[at] = (byte)gems[i + 2];
			bag[at + 1] = (byte)(gems[i + 2] >> 8);
		}
		return bag;
	}

	static void Recruit(ProtocolController protocol, ushort heroId, byte[] bag)
	{
		Packet packet = new Packet();
		packet.Add((byte)1);
		packet.Add(heroId);
		packet.Add(bag, 0, bag.Length);
		packet.Add(1500u);
		protocol.Protocol_008_001(packet);
	}

	static void Setup()
	{
		Singleton<Data>.Inst.m_HeroData = new Dictionary<byte, HeroData>
		{
			{ 5, new HeroData { LowestRank = EHeroRank.Nonpareil } }, { 6, new HeroData { LowestRank = EHeroRank.Normal } },
			{ 7, new HeroData { LowestRank = EHeroRank.Good } }, { 8, new HeroData { LowestRank = EHeroRank.God } },
			{ 9, new HeroData { LowestRank = EHeroRank.Legend } },
		};
		Warrior warrior = Singleton<Warrior>.Inst;
		warrior.warriors.Clear();
		warrior.m_WarriorsBag.Clear();
		warrior.warriorsIndex.Clear();
		warrior.ResetTeam(1, new uint[3]);
	}

	[Fact]
	public void RecruitsListByRankWithTheTeamFirst()
	{
		Setup();
		ProtocolController protocol = new ProtocolController();
		foreach (ushort id in new ushort[] { 6, 5, 9, 8, 7 })
			Recruit(protocol, id, EquipBag());
		Warrior warrior = Singleton<Warrior>.Inst;

		Assert.Equal(3, warrior.warriors[5].star);
		Assert.Equal(1, warrior.warriors[5].skillLv[3]);
		Assert.Equal(0, warrior.warriors[7].skillLv[3]);
		Assert.Equal(1500u, warrior.warriors[7].Fighting);
		Assert.Equal(new ushort[] { 9, 8, 5, 7, 6 }, warrior.m_MyHeroIDAy);

		warrior.ResetTeam(1, new uint[] { 6, 7, 0 });
		warrior.UpdateMyHeroIDAy();
		Assert.Equal(new ushort[] { 6, 7, 9, 8, 5 }, warrior.m_MyHeroIDAy);
	}

	[Fact]
	public void GemKindsGoOnceOnAHeroDexAndDodgeTwice()
	{
		Setup();
		Dictionary<ushort, ItemData> items = new Dictionary<ushort, ItemData>();
		foreach (KeyValuePair<ushort, EGemType> gem in new Dictionary<ushort, EGemType> { { 901, EGemType.Power }, { 902, EGemType.Power }, { 903, EGemType.Dex }, { 904, EGemType.Dex } })
			items[gem.Key] = new ItemData { Id = gem.Key, effects = new[] { new ItemEffectData { kind = (ushort)gem.Value } } };
		Singleton<Data>.Inst.itemData = items;
		// A Power gem on the weapon's first socket and a Dex gem on the armour's.
		Recruit(new ProtocolController(), 5, EquipBag(0, 0, 901, 1, 0, 903));
		Warrior warrior = Singleton<Warrior>.Inst;

		Assert.False(warrior.IsHaveSameGemInOtherEquip(5, 902, 2, 0));
		Assert.True(warrior.IsHaveSameGemInOtherEquip(5, 902, 0, 0));
		Assert.True(warrior.IsHaveSameGemInOtherEquip(5, 904, 2, 0));
		warrior.SetWarriorGem(5, 2, 0, 904);
		Assert.False(warrior.IsHaveSameGemInOtherEquip(5, 903, 3, 1));
	}

	[Fact]
	public void AnInternalSwordsmansDamageTypeIsNotItsWeaponsText()
	{
		Singleton<Data>.Inst.m_HeroData = new Dictionary<byte, HeroData> { { 5, new HeroData { DamageType = (byte)EDamageType.Internal, Weapon = EWeapon.Sword } } };
		uint[] texts = new uint[4];
		Function.TypString(5, ref texts);
		Assert.NotEqual(texts[2], texts[1]);
	}
}
