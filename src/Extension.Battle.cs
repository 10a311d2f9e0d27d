using System.Collections.Generic;

/// <summary>
/// The game's helpers on its own values: stages, attribute texts and rates, weapons and skills,
/// role states and status limits.
/// </summary>
public static partial class Extension
{
	#region Stages

	/// <summary> Every stage but the town, role creation and none is fought in. </summary>
	public static bool IsFightScene(EStage iKind)
	{
		switch (iKind)
		{
		case EStage.None:
		case EStage.Town:
		case EStage.CreateRole:
			return false;
		default:
			return true;
		}
	}

	#endregion

	#region Attributes

	/// <summary> Whether the attribute is a rate, kept in hundredths of a percent and shown with %. </summary>
	public static bool IsShowRate(this EAdvAttribute iAttribute)
	{
		switch (iAttribute)
		{
		case EAdvAttribute.HitRate:
		case EAdvAttribute.DodgeRate:
		case EAdvAttribute.CriticalRate:
		case EAdvAttribute.CriticalMultiple:
		case EAdvAttribute.AntiCriticalRate:
		case EAdvAttribute.DamageReductionRate:
		case EAdvAttribute.BlockRate:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// An attribute effect is a rate when FightFormula reads it as one: the percent bonuses to
	/// health, outer and inner attack (7, 10, 12) and the effects on the rate attributes (13, 14,
	/// 16 to 20). Effects above 100 lower the attribute of their value less 100.
	/// </summary>
	public static bool IsShowRate(this EAttributeEffect iEffect)
	{
		int effect = (byte)iEffect > 100 ? (byte)iEffect - 100 : (byte)iEffect;
		switch (effect)
		{
		case 7:
		case 10:
		case 12:
		case 13:
		case 14:
		case 16:
		case 17:
		case 18:
		case 19:
		case 20:
			return true;
		default:
			return false;
		}
	}

	/// <summary> The attribute's name. </summary>
	public static string GetAttributeText(this EAttributeEffect iEffect)
	{
		return Function.GetAttributeText(iEffect);
	}

	/// <summary> The attribute's name and the effect's value, the name in the given color. </summary>
	public static string GetAttributeText(this AttributeEffect iEffect, string iTextColor)
	{
		return Function.GetAttributeText(iEffect.kind, iTextColor, "[CC0000]", "[227700]", iEffect.value);
	}

	/// <summary> The item color of the hero's weapon; the lowest when no weapon is worn. </summary>
	public static EItemColor GetWeaponRank(WarriorSaveBagData iEquips)
	{
		if (iEquips.WarriorBagData == null || iEquips.WarriorBagData.Length <= (int)EEquipType.Weapon)
			return default(EItemColor);
		ItemData item;
		if (!Singleton<Data>.Inst.itemData.TryGetValue((ushort)iEquips.WarriorBagData[(int)EEquipType.Weapon].Id, out item))
			return default(EItemColor);
		return item.color;
	}

	/// <summary>
	/// The skills a role fights with, from its character's battle skills, at level 1.
	/// </summary>
	public static List<SkillSaveData> GetBattleSkills(Appearance iAppearance)
	{
		List<SkillSaveData> skills = new List<SkillSaveData>();
		ushort[] ids = iAppearance.BattleSkills;
		if (ids == null)
			return skills;
		for (int i = 0; i < ids.Length; i++)
		{
			if (ids[i] != 0)
				skills.Add(new SkillSaveData(ids[i]));
		}
		return skills;
	}

	/// <summary>
	/// A hero's skills at the levels saved for it. The normal attack (Common) has no saved level and
	/// fights at level 1; the saved levels start at Special. For the player's own heroes a skill
	/// not yet learned (level 0) is left out; other heroes use it at level 1.
	/// </summary>
	public static List<SkillSaveData> GetBattleSkills(Appearance iAppearance, WarriorSaveData iSave, bool iIsSelf)
	{
		List<SkillSaveData> skills = new List<SkillSaveData>();
		ushort[] ids = iAppearance.BattleSkills;
		if (ids == null)
			return skills;
		for (int i = 0; i < ids.Length; i++)
		{
			if (ids[i] == 0)
				continue;
			ushort level = i == (int)ESkillIndex.Common ? (ushort)1 : iSave.skillLv != null && i - 1 < iSave.skillLv.Length ? iSave.skillLv[i - 1] : (ushort)0;
			if (level == 0)
			{
				if (iIsSelf)
					continue;
				level = 1;
			}
			skills.Add(new SkillSaveData(ids[i], level));
		}
		return skills;
	}

	/// <summary> The name of the skeleton's animation controller: the skeleton's own name. </summary>
	public static string GetName(this ESkeleton iSkeleton)
	{
		return iSkeleton.ToString();
	}

	/// <summary> The first normal attack of a weapon kind: each kind has three in a row (FightSimulator.PerWeaponNormalSkillCount), the sword's 1 to 3. </summary>
	public static ushort GetNormalAttackID(this EWeapon iWeapon)
	{
		return (ushort)(((byte)iWeapon - 1) * FightSimulator.PerWeaponNormalSkillCount + 1);
	}

	#endregion

	#region Packets

	/// <summary>
	/// Reads a guild's buildings into the list, as the guild data holds them: a count byte, then
	/// each building's kind and level bytes and experience uint.
	/// </summary>
	public static void ReceiveServerBuildDatas(this Packet iPacket, ref List<ServerBuildData> iBuilds)
	{
		if (iBuilds == null)
			iBuilds = new List<ServerBuildData>();
		iBuilds.Clear();
		byte count = iPacket.Get<byte>(0);
		for (int i = 0; i < count; ++i)
		{
			ServerBuildData build = new ServerBuildData();
			build.m_KindNum = iPacket.Get<byte>(0);
			build.m_Level = iPacket.Get<byte>(0);
			build.m_Exp = iPacket.Get<uint>(0);
			iBuilds.Add(build);
		}
	}

	#endregion

	#region Role states and statuses

	/// <summary> A role in this state can start any skill: it is free or may cut its action. </summary>
	public static bool CanUseAllSkill(this ERoleState iState)
	{
		switch (iState)
		{
		case ERoleState.None:
		case ERoleState.ActionCanCut:
		case ERoleState.LoopAttack:
			return true;
		default:
			return false;
		}
	}

	/// <summary> A debuff remover can be used in any state but death, revival, scene change and standing still. </summary>
	public static bool CanUseRemoveSkill(this ERoleState iState)
	{
		switch (iState)
		{
		case ERoleState.Dead:
		case ERoleState.Reviving:
		case ERoleState.ReviveWake:
		case ERoleState.ChangeScene:
		case ERoleState.Static:
			return false;
		default:
			return true;
		}
	}

	public static bool CanBeAttack(this ERoleState iState)
	{
		return CanUseRemoveSkill(iState);
	}

	/// <summary> The role is being moved by a hit or a status, not by itself. </summary>
	public static bool IsForceMoveStatus(this ERoleState iState)
	{
		switch (iState)
		{
		case ERoleState.KnockBack:
		case ERoleState.KnockBackByStatus:
		case ERoleState.KnockUp:
		case ERoleState.KnockDown:
		case ERoleState.Suction:
			return true;
		default:
			return false;
		}
	}

	/// <summary>
	/// Limits on a unit's actions, one flag each: a taunted unit only attacks normally, at its
	/// taunter.
	/// </summary>
	public enum EStatusLimitAction
	{
		None = 0,
		Taunt = 1,
	}

	public static EStatusLimitAction ToStatusLimitAction(this EStatusSpecEffect iEffect)
	{
		switch (iEffect)
		{
		case EStatusSpecEffect.Taunt:
			return EStatusLimitAction.Taunt;
		default:
			return EStatusLimitAction.None;
		}
	}

	public static bool CanUseAllSkill(this BitSingleFlag iLimit)
	{
		return !iLimit[(int)EStatusLimitAction.Taunt];
	}

	/// <summary> A taunted unit does not move on its own: the taunt leads it. </summary>
	public static bool CanMove(this BitSingleFlag iLimit)
	{
		return !iLimit[(int)EStatusLimitAction.Taunt];
	}

	public static bool CanUseNormalAttack(this BitSingleFlag iLimit)
	{
		return true;
	}

	public static bool CanUseRemoveSkill(this BitSingleFlag iLimit)
	{
		return true;
	}

	public static EMustCritFlag ToMustCritFlag(this EStatusSpecEffect iEffect)
	{
		switch (iEffect)
		{
		case EStatusSpecEffect.Dizzy:
			return EMustCritFlag.WhenDizzy;
		case EStatusSpecEffect.Weak:
			return EMustCritFlag.WhenWeak;
		case EStatusSpecEffect.InterInjury:
			return EMustCritFlag.WhenInterInjury;
		default:
			return EMustCritFlag.None;
		}
	}

	public static EImmuneFlag ToImmuneFlag(this EStatusSpecEffect iEffect)
	{
		switch (iEffect)
		{
		case EStatusSpecEffect.Dizzy:
			return EImmuneFlag.Dizzy;
		case EStatusSpecEffect.KnockBack:
			return EImmuneFlag.KnockBack;
		case EStatusSpecEffect.Suction:
			return EImmuneFlag.Suction;
		case EStatusSpecEffect.Taunt:
			return EImmuneFlag.Taunt;
		case EStatusSpecEffect.InterInjury:
			return EImmuneFlag.InterInjury;
		case EStatusSpecEffect.Weak:
			return EImmuneFlag.Weak;
		case EStatusSpecEffect.Vampire:
			return EImmuneFlag.Vampire;
		case EStatusSpecEffect.CounterDamage:
			return EImmuneFlag.CounterDamage;
		default:
			return EImmuneFlag.None;
		}
	}

	#endregion
}
