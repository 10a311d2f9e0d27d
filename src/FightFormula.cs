/*
 * Computes a warrior's stats in three layers: five base attributes, fourteen advanced attributes
 * and a battle-attribute block. Effects from origin values, passive skills, training, active
 * relations, pills, equipment and guild buildings are summed into a 31-slot effect array. In that
 * array an effect kind up to 100 adds to its own slot, and a kind above 100 subtracts from slot
 * kind minus 100. Base attributes take hero-table values plus effect slots; advanced attributes
 * combine level, base values and effect slots, then are capped and floored per role kind. The
 * entry points share static scratch buffers, so each calculation must fill them and read them back
 * before the next one starts.
 */
using System;
using System.Collections.Generic;

internal static class FightFormula
{
	/// <summary>
	/// These values equal the floors AttributeLimit enforces after capping.
	/// </summary>
	public const uint MinCriticalMultiple_Hero = 10000u;

	public const uint MinHealth_Hero = 1u;

	public const uint MinHealth_Npc = 10u;

	public const uint MinExternalAttack = 10u;

	public const uint MinInternalAttack = 10u;

	/// <summary>
	/// Per-slot caps for hero advanced attributes, indexed like the 14 advanced attributes; a 0
	/// entry means AttributeLimit leaves that slot uncapped.
	/// </summary>
	public static readonly uint[] AdvAttributeLimit_Hero = new uint[]
	{
		40000u,
		0u,
		0u,
		4500u,
		20000u,
		15000u,
		13000u,
		22000u,
		12000u,
		9000u,
		9000u,
		18000u,
		0u,
		0u
	};

	/// <summary>
	/// Caps AttributeLimit uses for every role kind other than Hero; slots 12 and 13 are uncapped
	/// here as well.
	/// </summary>
	public static readonly uint[] AdvAttributeLimit_Npc = new uint[]
	{
		4200000000u,
		100000u,
		100000u,
		4500u,
		25000u,
		19000u,
		17000u,
		30000u,
		18000u,
		9000u,
		9000u,
		18000u,
		0u,
		0u
	};

	/// <summary>
	/// Scratch inputs read by GetAdvAttribute_Attribute and GetAdvAttribute_Effect. GetAdvAttribute
	/// and GetAttribute fill them before their per-attribute loop, and each call overwrites the
	/// previous call's values.
	/// </summary>
	private static ushort TmpRoleLevel;

	private static EWeapon TmpWeaponType;

	private static EItemColor TmpWeaponRank;

	private static int[] TmpOriBaseAttributes = new int[5];

	private static int[] TmpBaseAttributes = new int[5];

	private static double[] TmpAdvAttributes = new double[14];

	/// <summary>
	/// Summed effect values, one slot per effect kind from 0 to 30. They are held as long so that
	/// subtractions can go negative before results are clamped. CalcBattleAttribute also reads
	/// slots 24 to 29 from here.
	/// </summary>
	private static long[] TmpAttributeEffects = new long[31];

	/// <summary>
	/// Floored advanced values that GetAdvAttribute hands to AttributeLimit before copying them
	/// out.
	/// </summary>
	private static uint[] TmpAdvAttrForLimit = new uint[14];

	/// <summary>
	/// Star doubles as the hero rank. Outside 1 to 5 the method returns before touching the array,
	/// so the caller's array keeps whatever it held, including null.
	/// </summary>
	public static void GetOriBaseAttribute(this WarriorSaveData iWarriorSaveData, ref int[] iBaseAttributes)
	{
		if (iWarriorSaveData.star == 0 || iWarriorSaveData.star > 5)
		{
			return;
		}
		FightFormula.GetOriBaseAttribute((byte)iWarriorSaveData.npcId, (EHeroRank)iWarriorSaveData.star, ref iBaseAttributes);
	}

	/// <summary>
	/// Reuses the caller's array only when it has exactly five slots, otherwise replaces it; either
	/// way it starts zeroed, so an unknown hero ID yields all zeros. Rank 1 reads row 0 of the
	/// hero's attribute table and rank 5 reads row 4.
	/// </summary>
	public static void GetOriBaseAttribute(byte iHeroID, EHeroRank iRank, ref int[] iBaseAttributes)
	{
		if (iBaseAttributes == null || iBaseAttributes.Length != 5)
		{
			iBaseAttributes = new int[5];
		}
		else
		{
			Array.Clear(iBaseAttributes, 0, iBaseAttributes.Length);
		}
		HeroData heroData;
		if (!Singleton<Data>.Inst.m_HeroData.TryGetValue(iHeroID, out heroData))
		{
			return;
		}
		for (int i = 0; i < 5; i++)
		{
			iBaseAttributes[i] = heroData.Attributes[(int)((byte)iRank) - 1, i];
		}
	}

	/// <summary>
	/// Base value i is the hero-table value, plus effect slot 1 on all five, plus slot i+2. The
	/// effect buffer is cleared first because the private CalcAttributeEffects only adds to it.
	/// Afterwards the buffer still holds this warrior's effects, and GetAdvAttribute depends on
	/// that.
	/// </summary>
	public static void GetBaseAttribute(this WarriorSaveData iWarriorSaveData, ref int[] iBaseAttributes)
	{
		iWarriorSaveData.GetOriBaseAttribute(ref iBaseAttributes);
		Array.Clear(FightFormula.TmpAttributeEffects, 0, FightFormula.TmpAttributeEffects.Length);
		WarriorSaveBagData warrior_equips = Singleton<Warrior>.Inst.GetWarriorBag(iWarriorSaveData.npcId);
		byte relationEffective = FightFormula.GetRelationEffective(ref iWarriorSaveData);
		FightFormula.CalcAttributeEffects(ref iWarriorSaveData, ref warrior_equips, relationEffective, Singleton<Society>.Inst.m_PlayerGuildData.BuildDataList);
		for (int i = 0; i < 5; i++)
		{
			// Example: hero value 40 with slot 1 = 5 and slot 2 = -60 gives -15, which the next
			// check clamps to 0.
			iBaseAttributes[i] += (int)(FightFormula.TmpAttributeEffects[1] + FightFormula.TmpAttributeEffects[1 + i + 1]);
			if (iBaseAttributes[i] < 0)
			{
				iBaseAttributes[i] = 0;
			}
		}
	}

	/// <summary>
	/// Builds advanced attributes from save data rather than from a BattleAttribute.
	/// GetBaseAttribute must run before the loop: besides filling TmpBaseAttributes, it leaves
	/// TmpAttributeEffects loaded with this warrior's effects, which both formula methods read.
	/// </summary>
	public static void GetAdvAttribute(this WarriorSaveData iWarriorSaveData, ref int[] iAdvAttributes)
	{
		if (iAdvAttributes == null || iAdvAttributes.Length != 14)
		{
			iAdvAttributes = new int[14];
		}
		else
		{
			Array.Clear(iAdvAttributes, 0, iAdvAttributes.Length);
		}
		Array.Clear(FightFormula.TmpAdvAttrForLimit, 0, FightFormula.TmpAdvAttrForLimit.Length);
		iWarriorSaveData.GetOriBaseAttribute(ref FightFormula.TmpOriBaseAttributes);
		iWarriorSaveData.GetBaseAttribute(ref FightFormula.TmpBaseAttributes);
		// Role level, weapon type and weapon rank are the other inputs the formula methods read
		// from static fields; the rank comes from the warrior's bag.
		FightFormula.TmpRoleLevel = iWarriorSaveData.level;
		FightFormula.TmpWeaponType = iWarriorSaveData.WeaponType;
		FightFormula.TmpWeaponRank = Extension.GetWeaponRank(Singleton<Warrior>.Inst.GetWarriorBag(iWarriorSaveData.npcId));
		for (int i = 0; i < 14; i++)
		{
			FightFormula.TmpAdvAttributes[i] = FightFormula.GetAdvAttribute_Attribute((EAdvAttribute)((byte)i)) + FightFormula.GetAdvAttribute_Effect((EAdvAttribute)((byte)i));
			if (FightFormula.TmpAdvAttributes[i] < 0.0)
			{
				FightFormula.TmpAdvAttributes[i] = 0.0;
			}
			// Negative sums are clamped to zero first, so the floor and the cast to uint never see
			// a negative value.
			FightFormula.TmpAdvAttrForLimit[i] = (uint)Math.Floor(FightFormula.TmpAdvAttributes[i]);
		}
		// Always applies the hero caps and floors, whatever kind the warrior is.
		FightFormula.AttributeLimit(FightFormula.TmpAdvAttrForLimit, EModelKind.Hero);
		for (int j = 0; j < 14; j++)
		{
			iAdvAttributes[j] = (int)FightFormula.TmpAdvAttrForLimit[j];
		}
		// These offsets equal the amounts CalcAttributeEffects_Origin adds to effect slots 13 and
		// 17, which GetAdvAttribute_Effect maps to HitRate and CriticalMultiple.
		iAdvAttributes[4] -= 9000;
		iAdvAttributes[7] -= 10000;
	}

	/// <summary>
	/// Fills a BattleAttribute from its own stored original base attributes and effect arrays,
	/// without reading save data or the bag. Fixed and unfixed effects are summed slot by slot into
	/// the shared buffer. That buffer then drives the base, advanced and battle layers, in that
	/// order.
	/// </summary>
	public static void GetAttribute(ref BattleAttribute iBattleAttribute, BitSingleFlag iStatusFlag = default(BitSingleFlag), EModelKind iRoleKind = EModelKind.Hero)
	{
		Array.Clear(iBattleAttribute.BaseAttrs, 0, iBattleAttribute.BaseAttrs.Length);
		Array.Clear(iBattleAttribute.AdvAttrs, 0, iBattleAttribute.AdvAttrs.Length);
		Array.Clear(iBattleAttribute.BattleAttrs, 0, iBattleAttribute.BattleAttrs.Length);
		for (int i = 0; i < 31; i++)
		{
			FightFormula.TmpAttributeEffects[i] = iBattleAttribute.FixedAttrEffects[i] + iBattleAttribute.UnfixedAttrEffects[i];
		}
		FightFormula.TmpRoleLevel = iBattleAttribute.RoleLevel;
		FightFormula.TmpWeaponType = iBattleAttribute.WeaponType;
		FightFormula.TmpWeaponRank = iBattleAttribute.WeaponRank;
		for (int j = 0; j < 5; j++)
		{
			FightFormula.TmpOriBaseAttributes[j] = iBattleAttribute.OriBaseAttrs[j];
			FightFormula.TmpBaseAttributes[j] = (int)((long)FightFormula.TmpOriBaseAttributes[j] + FightFormula.TmpAttributeEffects[1] + FightFormula.TmpAttributeEffects[1 + j + 1]);
			// With status flag 1 set, each base value is halved after effects are added, using
			// integer division so 7 becomes 3. Advanced slot 8 is also zeroed after limiting.
			if (iStatusFlag[1])
			{
				FightFormula.TmpBaseAttributes[j] /= 2;
			}
			if (FightFormula.TmpBaseAttributes[j] < 0)
			{
				FightFormula.TmpBaseAttributes[j] = 0;
			}
			iBattleAttribute.BaseAttrs[j] = (ushort)FightFormula.TmpBaseAttributes[j];
		}
		for (int k = 0; k < 14; k++)
		{
			FightFormula.TmpAdvAttributes[k] = FightFormula.GetAdvAttribute_Attribute((EAdvAttribute)((byte)k)) + FightFormula.GetAdvAttribute_Effect((EAdvAttribute)((byte)k));
			if (FightFormula.TmpAdvAttributes[k] < 0.0)
			{
				FightFormula.TmpAdvAttributes[k] = 0.0;
			}
			iBattleAttribute.AdvAttrs[k] = (uint)Math.Floor(FightFormula.TmpAdvAttributes[k]);
		}
		// Unlike GetAdvAttribute, the caller's role kind chooses the cap table and the floors.
		FightFormula.AttributeLimit(iBattleAttribute.AdvAttrs, iRoleKind);
		if (iStatusFlag[1])
		{
			iBattleAttribute.AdvAttrs[8] = 0u;
		}
		// Must run after limiting, because its first battle value uses the final AdvAttrs 1 and 2.
		FightFormula.CalcBattleAttribute(ref iBattleAttribute);
	}

	/// <summary>
	/// Exports a warrior's summed effects as a 31-slot uint array, reusing the caller's array when
	/// it already has 31 slots. The shared buffer is cleared before the private overload runs,
	/// because that overload only accumulates.
	/// </summary>
	public static void CalcAttributeEffects(ref WarriorSaveData iWarriorSaveData, ref WarriorSaveBagData iEquips, byte iRelation, ref uint[] iAttributeEffects, List<ServerBuildData> iGuildBuilds)
	{
		if (iAttributeEffects == null || iAttributeEffects.Length != 31)
		{
			iAttributeEffects = new uint[31];
		}
		else
		{
			Array.Clear(iAttributeEffects, 0, iAttributeEffects.Length);
		}
		Array.Clear(FightFormula.TmpAttributeEffects, 0, FightFormula.TmpAttributeEffects.Length);
		FightFormula.CalcAttributeEffects(ref iWarriorSaveData, ref iEquips, iRelation, iGuildBuilds);
		for (int i = 0; i < 31; i++)
		{
			iAttributeEffects[i] = (uint)FightFormula.TmpAttributeEffects[i];
		}
	}

	/// <summary>
	/// Battle value 0 scales the sum of advanced slots 1 and 2 by a factor built from weapon rank
	/// and original base attributes 0 and 3. Values 1 to 6 copy effect slots 24 to 29 from the
	/// shared buffer, which must already hold this attribute's effects. Example: rank 2 (40) with
	/// originals summing 110 gives 1 + 150/1500 = 1.1; with slots summing 600 the result is 1.1 ×
	/// 600 × 0.5, floored to 330.
	/// </summary>
	public static void CalcBattleAttribute(ref BattleAttribute iBattleAttribute)
	{
		double value = (1.0 + (double)((ushort)(((byte)iBattleAttribute.WeaponRank) * 20) + iBattleAttribute.OriBaseAttrs[0] + iBattleAttribute.OriBaseAttrs[3]) / 1500.0) * (double)(iBattleAttribute.AdvAttrs[1] + iBattleAttribute.AdvAttrs[2]) * 0.5;
		iBattleAttribute.BattleAttrs[0] = (int)Math.Floor(value);
		iBattleAttribute.BattleAttrs[1] = (int)FightFormula.TmpAttributeEffects[24];
		iBattleAttribute.BattleAttrs[2] = (int)FightFormula.TmpAttributeEffects[25];
		iBattleAttribute.BattleAttrs[3] = (int)FightFormula.TmpAttributeEffects[26];
		iBattleAttribute.BattleAttrs[4] = (int)FightFormula.TmpAttributeEffects[27];
		iBattleAttribute.BattleAttrs[5] = (int)FightFormula.TmpAttributeEffects[28];
		iBattleAttribute.BattleAttrs[6] = (int)FightFormula.TmpAttributeEffects[29];
	}

	/// <summary>
	/// Level-and-attribute part of each advanced value, read from the static scratch fields. Effect
	/// slots used as multipliers are in units of 0.01%, so a slot value of 1000 adds 10%. Example
	/// for Health: original 50, level 10, current 60 and slot 7 = 1000 give (350 + 360) × 1.1 =
	/// 781.
	/// </summary>
	private static double GetAdvAttribute_Attribute(EAdvAttribute iAdvAttribute)
	{
		switch (iAdvAttribute)
		{
		case EAdvAttribute.Health:
			return (FightFormula.TmpOriBaseAttributes[2] * FightFormula.TmpRoleLevel * 0.7 + FightFormula.TmpBaseAttributes[2] * 6) * (1.0 + FightFormula.TmpAttributeEffects[7] * 0.0001);
		case EAdvAttribute.ExternalAttack:
			// Both attacks scale with their original attribute twice, through a factor of 1 + 0.2%
			// per point and through the level term. They also gain 1% per weapon rank step.
			return (1.0 + FightFormula.TmpOriBaseAttributes[0] * 0.002) * (FightFormula.TmpOriBaseAttributes[0] * FightFormula.TmpRoleLevel * 0.1 + FightFormula.TmpBaseAttributes[0]) * (1.0 + FightFormula.TmpAttributeEffects[10] * 0.0001) * (1.0 + (byte)FightFormula.TmpWeaponRank * 0.01);
		case EAdvAttribute.InternalAttack:
			return (1.0 + FightFormula.TmpOriBaseAttributes[3] * 0.002) * (FightFormula.TmpOriBaseAttributes[3] * FightFormula.TmpRoleLevel * 0.1 + FightFormula.TmpBaseAttributes[3]) * (1.0 + FightFormula.TmpAttributeEffects[12] * 0.0001) * (1.0 + (byte)FightFormula.TmpWeaponRank * 0.01);
		case EAdvAttribute.HitRate:
		// Hit rate and critical rate share one base from attribute 4, while dodge rate and
		// anti-critical rate share attribute 1.
		case EAdvAttribute.CriticalRate:
			return FightFormula.TmpOriBaseAttributes[4] * FightFormula.TmpRoleLevel * 0.1 + FightFormula.TmpBaseAttributes[4];
		case EAdvAttribute.DodgeRate:
		case EAdvAttribute.AntiCriticalRate:
			return FightFormula.TmpOriBaseAttributes[1] * FightFormula.TmpRoleLevel * 0.1 + FightFormula.TmpBaseAttributes[1];
		case EAdvAttribute.Defense:
			return FightFormula.TmpOriBaseAttributes[2] * FightFormula.TmpRoleLevel * 0.05 + FightFormula.TmpBaseAttributes[2] * 0.2;
		case EAdvAttribute.CriticalMultiple:
			return (FightFormula.TmpOriBaseAttributes[0] + FightFormula.TmpOriBaseAttributes[3]) * FightFormula.TmpRoleLevel * 0.05 + (FightFormula.TmpBaseAttributes[0] + FightFormula.TmpBaseAttributes[3]) * 0.5;
		case EAdvAttribute.NormalAttackSpeed:
			// The weapon's own speed comes from Consts.WeaponAttackSpeed, indexed by weapon type.
			return FightFormula.TmpOriBaseAttributes[1] * 0.05 + FightFormula.TmpBaseAttributes[1] * 0.01 + Consts.WeaponAttackSpeed[(int)((byte)FightFormula.TmpWeaponType)];
		// Attributes with no case here, such as BlockRate or ExtraDamage, get their value only
		// from effects.
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Flat part of each advanced value: one effect slot per attribute, added to the formula part.
	/// Slots 7, 10 and 12 are absent because GetAdvAttribute_Attribute uses them as percentage
	/// multipliers.
	/// </summary>
	private static double GetAdvAttribute_Effect(EAdvAttribute iAdvAttribute)
	{
		switch (iAdvAttribute)
		{
		case EAdvAttribute.Health:
			return (double)FightFormula.TmpAttributeEffects[8];
		case EAdvAttribute.ExternalAttack:
			return (double)FightFormula.TmpAttributeEffects[9];
		case EAdvAttribute.InternalAttack:
			return (double)FightFormula.TmpAttributeEffects[11];
		case EAdvAttribute.Defense:
			return (double)FightFormula.TmpAttributeEffects[15];
		case EAdvAttribute.HitRate:
			return (double)FightFormula.TmpAttributeEffects[13];
		case EAdvAttribute.DodgeRate:
			return (double)FightFormula.TmpAttributeEffects[14];
		case EAdvAttribute.CriticalRate:
			return (double)FightFormula.TmpAttributeEffects[16];
		case EAdvAttribute.CriticalMultiple:
			return (double)FightFormula.TmpAttributeEffects[17];
		case EAdvAttribute.AntiCriticalRate:
			return (double)FightFormula.TmpAttributeEffects[18];
		case EAdvAttribute.DamageReductionRate:
			return (double)FightFormula.TmpAttributeEffects[19];
		case EAdvAttribute.BlockRate:
			return (double)FightFormula.TmpAttributeEffects[20];
		case EAdvAttribute.NormalAttackSpeed:
			return (double)FightFormula.TmpAttributeEffects[21];
		case EAdvAttribute.ExtraDamage:
			return (double)FightFormula.TmpAttributeEffects[22];
		case EAdvAttribute.ExtraDamageReduction:
			return (double)FightFormula.TmpAttributeEffects[23];
		default:
			return 0.0;
		}
	}

	/// <summary>
	/// Adds every source's effects into the shared buffer without clearing it, so callers clear it
	/// first. An unknown hero adds nothing, which also keeps the later steps that index m_HeroData
	/// directly from running on a missing key.
	/// </summary>
	private static void CalcAttributeEffects(ref WarriorSaveData iWarriorSaveData, ref WarriorSaveBagData iEquips, byte iRelation, List<ServerBuildData> iGuildBuilds)
	{
		if (!Singleton<Data>.Inst.m_HeroData.ContainsKey((byte)iWarriorSaveData.npcId))
		{
			return;
		}
		FightFormula.CalcAttributeEffects_Origin(ref iWarriorSaveData);
		FightFormula.CalcAttributeEffects_PassiveSkill(ref iWarriorSaveData);
		FightFormula.CalcAttributeEffects_Trainning(ref iWarriorSaveData);
		FightFormula.CalcAttributeEffects_Relation(ref iWarriorSaveData, iRelation);
		FightFormula.CalcAttributeEffects_PillsUsed(ref iWarriorSaveData);
		FightFormula.CalcAttributeEffects_Equips(ref iEquips);
		FightFormula.CalcAttributeEffects_GuildBuild(ref iWarriorSaveData, iGuildBuilds);
	}

	/// <summary>
	/// Caps each slot whose table entry is non-zero, then applies floors. Slots 1 and 2 get at
	/// least 10 for every kind; heroes get slot 7 at least 10000 and slot 0 at least 1; NPCs get
	/// slot 0 at least 10. Example: hero slot 3 at 5000 becomes 4500, and hero slot 7 at 8000
	/// becomes 10000. Arrays shorter than 14 are left unchanged.
	/// </summary>
	private static void AttributeLimit(uint[] iAdvAttributes, EModelKind iRoleKind = EModelKind.Hero)
	{
		if (iAdvAttributes == null || iAdvAttributes.Length < 14)
		{
			return;
		}
		uint[] array = (iRoleKind != EModelKind.Hero) ? FightFormula.AdvAttributeLimit_Npc : FightFormula.AdvAttributeLimit_Hero;
		for (int i = 0; i < 14; i++)
		{
			if (array[i] > 0u && iAdvAttributes[i] > array[i])
			{
				iAdvAttributes[i] = array[i];
			}
		}
		if (iAdvAttributes[1] < 10u)
		{
			iAdvAttributes[1] = 10u;
		}
		if (iAdvAttributes[2] < 10u)
		{
			iAdvAttributes[2] = 10u;
		}
		switch (iRoleKind)
		{
		case EModelKind.Hero:
			if (iAdvAttributes[7] < 10000u)
			{
				iAdvAttributes[7] = 10000u;
			}
			if (iAdvAttributes[0] < 1u)
			{
				iAdvAttributes[0] = 1u;
			}
			break;
		case EModelKind.Npc:
			if (iAdvAttributes[0] < 10u)
			{
				iAdvAttributes[0] = 10u;
			}
			break;
		}
	}

	/// <summary>
	/// Fixed starting effects every hero receives: flat amounts on slots 13 and 17, plus
	/// level-based amounts on 22 and 23, so level 30 adds 60 and 30.
	/// </summary>
	private static void CalcAttributeEffects_Origin(ref WarriorSaveData iWarriorSaveData)
	{
		FightFormula.TmpAttributeEffects[13] += 9000L;
		FightFormula.TmpAttributeEffects[17] += 10000L;
		FightFormula.TmpAttributeEffects[22] += iWarriorSaveData.level * 2;
		FightFormula.TmpAttributeEffects[23] += iWarriorSaveData.level;
	}

	/// <summary>
	/// Passive skills are the hero's skill IDs 4 and 5, levelled by save slots 5 and 6; each skill
	/// contributes three effects.
	/// </summary>
	private static void CalcAttributeEffects_PassiveSkill(ref WarriorSaveData iWarriorSaveData)
	{
		HeroData heroData = Singleton<Data>.Inst.m_HeroData[(byte)iWarriorSaveData.npcId];
		SkillSaveData skillSaveData = new SkillSaveData(heroData.SkillIDs[4], iWarriorSaveData.skillLv[5]);
		SkillSaveData skillSaveData2 = new SkillSaveData(heroData.SkillIDs[5], iWarriorSaveData.skillLv[6]);
		for (int i = 0; i < 3; i++)
		{
			FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, skillSaveData.GetAttrEffect(i));
			FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, skillSaveData2.GetAttrEffect(i));
		}
	}

	/// <summary>
	/// Training entries 1 to 4 are scaled by 10 before adding, so a stored 50 adds 500; the other
	/// entries add as stored.
	/// </summary>
	private static void CalcAttributeEffects_Trainning(ref WarriorSaveData iWarriorSaveData)
	{
		FightFormula.TmpAttributeEffects[8] += (int)iWarriorSaveData.trainningValue[0];
		FightFormula.TmpAttributeEffects[13] += (int)(iWarriorSaveData.trainningValue[1] * 10u);
		FightFormula.TmpAttributeEffects[14] += (int)(iWarriorSaveData.trainningValue[2] * 10u);
		FightFormula.TmpAttributeEffects[16] += (int)(iWarriorSaveData.trainningValue[3] * 10u);
		FightFormula.TmpAttributeEffects[17] += (int)(iWarriorSaveData.trainningValue[4] * 10u);
		FightFormula.TmpAttributeEffects[9] += (int)iWarriorSaveData.trainningValue[5];
		FightFormula.TmpAttributeEffects[11] += (int)iWarriorSaveData.trainningValue[6];
		FightFormula.TmpAttributeEffects[15] += (int)iWarriorSaveData.trainningValue[7];
	}

	/// <summary>
	/// iRelation is the bitmask from GetRelationEffective. Relation i applies all its effects when
	/// flag position i+1 is set, and a mask of 0 skips the hero lookup entirely.
	/// </summary>
	private static void CalcAttributeEffects_Relation(ref WarriorSaveData iWarriorSaveData, byte iRelation)
	{
		if (iRelation == 0)
		{
			return;
		}
		HeroData heroData = Singleton<Data>.Inst.m_HeroData[(byte)iWarriorSaveData.npcId];
		for (int i = 0; i < heroData.Relations.Length; i++)
		{
			if (Function.GetFlag(iRelation, i + 1))
			{
				for (int j = 0; j < heroData.Relations[i].AttrEffects.Length; j++)
				{
					FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, heroData.Relations[i].AttrEffects[j]);
				}
			}
		}
	}

	/// <summary>
	/// Walks pill kinds up to the shorter of the save array and Consts.Item_RedID, skipping unused
	/// kinds and zero IDs. Each kind applies the item's third effect times the count used, cut to
	/// ushort: value 20 with 3 pills adds 60.
	/// </summary>
	private static void CalcAttributeEffects_PillsUsed(ref WarriorSaveData iWarriorSaveData)
	{
		int num = 0;
		while (num < iWarriorSaveData.PillsUsed.Length && num < Consts.Item_RedID.Length)
		{
			if (iWarriorSaveData.PillsUsed[num] != 0 && Consts.Item_RedID[num] != 0)
			{
				ItemData itemData;
				if (Singleton<Data>.Inst.itemData.TryGetValue(Consts.Item_RedID[num], out itemData))
				{
					FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect((EAttributeEffect)itemData.effects[2].kind, (ushort)((uint)itemData.effects[2].value * (uint)iWarriorSaveData.PillsUsed[num])));
				}
			}
			num++;
		}
	}

	/// <summary>
	/// A bag with no data array contributes nothing.
	/// </summary>
	private static void CalcAttributeEffects_Equips(ref WarriorSaveBagData iEquips)
	{
		if (iEquips.WarriorBagData == null)
		{
			return;
		}
		for (int i = 0; i < iEquips.WarriorBagData.Length; i++)
		{
			FightFormula.CalcAttributeEffects_Equip(ref iEquips.WarriorBagData[i]);
		}
	}

	/// <summary>
	/// Adds one equipped item's effects in turn: strengthening, base effects with refinement, gems,
	/// special-weapon effects and enchantment. An item ID missing from item data contributes
	/// nothing.
	/// </summary>
	private static void CalcAttributeEffects_Equip(ref WarriorBagData iEquip)
	{
		ItemData itemData;
		if (!Singleton<Data>.Inst.itemData.TryGetValue((ushort)iEquip.Id, out itemData))
		{
			return;
		}
		// Each strengthen table gives a per-level value for the equip's intensify level, added as
		// an effect of that table's own kind.
		IntensifyData intensifyData = Singleton<Data>.Inst.m_IntensifyData[itemData.outValueStrengthenID];
		FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect(intensifyData.valueType, intensifyData.eachLvValue[(int)iEquip.IntensifyVal1]));
		intensifyData = Singleton<Data>.Inst.m_IntensifyData[itemData.inValueStrengthenID];
		FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect(intensifyData.valueType, intensifyData.eachLvValue[(int)iEquip.IntensifyVal1]));
		for (int i = 0; i < itemData.effects.Length; i++)
		{
			if (itemData.effects[i].kind != 0)
			{
				FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect((EAttributeEffect)itemData.effects[i].kind, itemData.effects[i].value));
				PurifyValue purifyValue;
				if (Singleton<Data>.Inst.m_PurifyValue.TryGetValue(itemData.effects[i].refinedID, out purifyValue))
				{
					// Refinement adds the gap between the rolled tier and the basis tier; tier
					// values 30 and 20 add 10.
					int value = (int)purifyValue.Value[(int)iEquip.EffectIdx[i]] - (int)purifyValue.Value[(int)purifyValue.BasisValue];
					FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect((EAttributeEffect)itemData.effects[i].kind, (ushort)value));
				}
			}
		}
		// Each non-zero gem ID adds the gem item's first effect.
		for (int j = 0; j < iEquip.GemID.Length; j++)
		{
			if (iEquip.GemID[j] != 0)
			{
				ItemData itemData2;
				if (Singleton<Data>.Inst.itemData.TryGetValue(iEquip.GemID[j], out itemData2))
				{
					FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect((EAttributeEffect)itemData2.effects[0].kind, itemData2.effects[0].value));
				}
			}
		}
		if (itemData.SpecialWeaponsID > 0)
		{
			SpecialattrData specialattrData;
			if (Singleton<Data>.Inst.m_SpecialattrData.TryGetValue(itemData.SpecialWeaponsID, out specialattrData))
			{
				for (int k = 0; k < specialattrData.SpecialWeaponsEffect.Length; k++)
				{
					FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect((EAttributeEffect)specialattrData.SpecialWeaponsEffect[k].kind, specialattrData.SpecialWeaponsEffect[k].value));
				}
			}
		}
		// Enchant level is capped at 10 and selects group level minus 1, so level 12 uses group 9.
		// Each group's Effect array holds two kind/value pairs at 0–1 and 2–3, and a pair whose
		// kind is 0 is skipped.
		byte b = Math.Min(iEquip.EnchantLv, (byte)10);
		if (b > 0)
		{
			EnchantingData enchantingData;
			if (Singleton<Data>.Inst.m_EnchantingData.TryGetValue((byte)itemData.enchantValueID, out enchantingData))
			{
				for (int l = 0; l < 4; l += 2)
				{
					if (enchantingData.Groups[(int)(b - 1)].Effect[l] > 0)
					{
						FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect((EAttributeEffect)enchantingData.Groups[(int)(b - 1)].Effect[l], enchantingData.Groups[(int)(b - 1)].Effect[l + 1]));
					}
				}
			}
		}
	}

	/// <summary>
	/// Guild buildings at level 0 are skipped, and only attribute IDs 1 to 30 are applied to the
	/// 31-slot buffer. A building's bonus applies only when its type matches the hero's Feature.
	/// </summary>
	private static void CalcAttributeEffects_GuildBuild(ref WarriorSaveData iWarriorSaveData, List<ServerBuildData> iGuildBuilds)
	{
		if (iGuildBuilds == null || iGuildBuilds.Count == 0)
		{
			return;
		}
		for (int i = 0; i < iGuildBuilds.Count; i++)
		{
			if (iGuildBuilds[i].m_Level != 0)
			{
				BuildData buildData = Singleton<Society>.Inst.GetBuildData(iGuildBuilds[i].m_eBuildKind, iGuildBuilds[i].m_Level);
				if (buildData.AttributesId != 0 && buildData.AttributesId < 31)
				{
					if (Singleton<Data>.Inst.m_HeroData[(byte)iWarriorSaveData.npcId].Feature == Singleton<Society>.Inst.GetBuildType(iGuildBuilds[i].m_eBuildKind))
					{
						FightFormula.AddOneAttributeEffect(FightFormula.TmpAttributeEffects, new AttributeEffect((EAttributeEffect)buildData.AttributesId, buildData.BuildValue));
					}
				}
			}
		}
	}

	/// <summary>
	/// Builds a relation bitmask. Relation i sets flag position i+1 when every non-zero hero ID in
	/// it has a non-zero warrior index. Zero IDs are ignored, so a relation that lists none counts
	/// as active. An unknown hero gets 0.
	/// </summary>
	public static byte GetRelationEffective(ref WarriorSaveData iWarriorSaveData)
	{
		HeroData heroData;
		if (!Singleton<Data>.Inst.m_HeroData.TryGetValue((byte)iWarriorSaveData.npcId, out heroData))
		{
			return 0;
		}
		byte b = 0;
		for (int i = 0; i < heroData.Relations.Length; i++)
		{
			bool flag = true;
			for (int j = 0; j < heroData.Relations[i].HeroIDs.Length; j++)
			{
				if (heroData.Relations[i].HeroIDs[j] != 0 && Singleton<Warrior>.Inst.GetWarriorIndex(heroData.Relations[i].HeroIDs[j]) == 0)
				{
					flag = false;
					break;
				}
			}
			if (flag)
			{
				b = Function.SetFlag(b, i + 1, true);
			}
		}
		return b;
	}

	/// <summary>
	/// Kinds up to 100 add to slot kind; kinds above 100 subtract from slot kind minus 100, so kind
	/// 109 with value 50 lowers slot 9 by 50.
	/// </summary>
	public static void AddOneAttributeEffect(this long[] iAttributeEffects, AttributeEffect iAttrEffect)
	{
		if ((byte)iAttrEffect.kind <= 100)
		{
			iAttributeEffects[(int)((byte)iAttrEffect.kind)] += iAttrEffect.value;
		}
		else
		{
			iAttributeEffects[(byte)iAttrEffect.kind - 100] -= iAttrEffect.value;
		}
	}

	/// <summary>
	/// The uint variant applies only additive kinds; kinds above 100 are ignored.
	/// </summary>
	public static void AddOneAttributeEffect(this uint[] iAttributeEffects, AttributeEffect iAttrEffect)
	{
		if ((byte)iAttrEffect.kind <= 100)
		{
			iAttributeEffects[(int)((byte)iAttrEffect.kind)] += (uint)iAttrEffect.value;
		}
	}

	/// <summary>
	/// Same add-or-subtract rule as the long variant, applied to int slots.
	/// </summary>
	public static void AddOneAttributeEffect(this int[] iAttributeEffects, AttributeEffect iAttrEffect)
	{
		if ((byte)iAttrEffect.kind <= 100)
		{
			iAttributeEffects[(int)((byte)iAttrEffect.kind)] += (int)iAttrEffect.value;
		}
		else
		{
			iAttributeEffects[(byte)iAttrEffect.kind - 100] -= (int)iAttrEffect.value;
		}
	}
}
