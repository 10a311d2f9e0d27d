using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's helpers on engine objects (finding children, showing, placing and parenting) and
/// on its own values (attribute texts and rates, role states and status limits, numbers).
/// </summary>
public static class Extension
{
	#region Objects

	/// <summary> The child at the path ("A/B") under the object, or null. </summary>
	public static Transform FindChild(this GameObject iObj, string iPath)
	{
		return iObj.transform.Find(iPath);
	}

	public static Transform FindChild(this Component iComponent, string iPath)
	{
		return iComponent.transform.Find(iPath);
	}

	/// <summary> The T on the child at the path, or null. </summary>
	public static T GetComponent<T>(this GameObject iObj, string iPath) where T : Component
	{
		Transform child = iObj.transform.Find(iPath);
		return child != null ? child.GetComponent<T>() : null;
	}

	public static T GetComponent<T>(this Component iComponent, string iPath) where T : Component
	{
		Transform child = iComponent.transform.Find(iPath);
		return child != null ? child.GetComponent<T>() : null;
	}

	public static T AddComponent<T>(this Component iComponent) where T : Component
	{
		return iComponent.gameObject.AddComponent<T>();
	}

	/// <summary> Shows or hides the object; nothing happens when there is none. </summary>
	public static void SetActive(GameObject iObj, bool value)
	{
		if (iObj != null)
			iObj.SetActive(value);
	}

	public static void SetActive(this Component iComponent, bool value)
	{
		if (iComponent != null)
			iComponent.gameObject.SetActive(value);
	}

	public static void LocalPostion(this GameObject iObj, Vector3 iPosition)
	{
		iObj.transform.localPosition = iPosition;
	}

	public static void LocalPostion(this Component iComponent, Vector3 iPosition)
	{
		iComponent.transform.localPosition = iPosition;
	}

	public static void LocalScale(this GameObject iObj, Vector3 iScale)
	{
		iObj.transform.localScale = iScale;
	}

	public static void LocalScale(this Component iComponent, Vector3 iScale)
	{
		iComponent.transform.localScale = iScale;
	}

	public static void EulerAngles(this GameObject iObj, Vector3 iAngles)
	{
		iObj.transform.localEulerAngles = iAngles;
	}

	/// <summary> Puts the child under the parent, keeping its own local place. </summary>
	public static void AddChild(this GameObject iParent, GameObject iChild)
	{
		iChild.transform.parent = iParent.transform;
	}

	public static void AddChild(this GameObject iParent, Component iChild)
	{
		iChild.transform.parent = iParent.transform;
	}

	public static void AddChild(this Component iParent, GameObject iChild)
	{
		iChild.transform.parent = iParent.transform;
	}

	public static void AddChild(this Component iParent, Component iChild)
	{
		iChild.transform.parent = iParent.transform;
	}

	/// <summary>
	/// Moves the object under a new parent, at the parent's origin with no turn and unit scale,
	/// and renames it when a name is given.
	/// </summary>
	public static void GiveNewParent(this GameObject iObj, GameObject iParent, string iName = null)
	{
		Transform t = iObj.transform;
		t.parent = iParent.transform;
		t.localPosition = Vector3.zero;
		t.localRotation = Quaternion.identity;
		t.localScale = Vector3.one;
		if (!string.IsNullOrEmpty(iName))
			iObj.name = iName;
	}

	/// <summary>
	/// Puts the object beside the target, in its place: same parent, local place, turn and scale,
	/// under the given name.
	/// </summary>
	public static void FollowParent(this GameObject iObj, GameObject iTarget, string iName)
	{
		Transform t = iObj.transform;
		Transform target = iTarget.transform;
		t.parent = target.parent;
		t.localPosition = target.localPosition;
		t.localRotation = target.localRotation;
		t.localScale = target.localScale;
		if (!string.IsNullOrEmpty(iName))
			iObj.name = iName;
	}

	#endregion

	#region Values

	public static bool IsNullOrEmpty(string iText)
	{
		return string.IsNullOrEmpty(iText);
	}

	public static int ToInt(this string iText)
	{
		return StringUtil.ToInt(iText);
	}

	private static readonly string[] ChineseDigits = { "零", "一", "二", "三", "四", "五", "六", "七", "八", "九" };
	private static readonly string[] ChineseUnits = { "", "十", "百", "千" };

	/// <summary>
	/// The number in Chinese numerals, e.g. 1 一, 10 十, 12 十二, 20 二十, 105 一百零五.
	/// </summary>
	public static string ToChineseNumber(this int iNumber)
	{
		if (iNumber == 0)
			return ChineseDigits[0];
		if (iNumber < 0)
			return "負" + ToChineseNumber(-iNumber);
		if (iNumber >= 10000)
		{
			int rest = iNumber % 10000;
			string high = ToChineseNumber(iNumber / 10000) + "萬";
			if (rest == 0)
				return high;
			return high + (rest < 1000 ? ChineseDigits[0] : string.Empty) + ToChineseNumber(rest);
		}

		string digits = iNumber.ToString();
		System.Text.StringBuilder sb = new System.Text.StringBuilder();
		bool zero = false;
		for (int i = 0; i < digits.Length; i++)
		{
			int digit = digits[i] - '0';
			int unit = digits.Length - 1 - i;
			if (digit == 0)
			{
				zero = true;
				continue;
			}
			if (zero)
			{
				sb.Append(ChineseDigits[0]);
				zero = false;
			}
			// Ten to nineteen are read without the leading one: 十, 十二.
			if (!(digit == 1 && unit == 1 && i == 0))
				sb.Append(ChineseDigits[digit]);
			sb.Append(ChineseUnits[unit]);
		}
		return sb.ToString();
	}

	/// <summary> Whether the two points lie closer than the distance on the ground (y left out). </summary>
	public static bool IsOverlap(this Vector3 iPosition, Vector3 iOther, float iDistance)
	{
		float x = iPosition.x - iOther.x;
		float z = iPosition.z - iOther.z;
		return x * x + z * z < iDistance * iDistance;
	}

	/// <summary> The same day at the given hour, minute and second. </summary>
	public static DateTime ChangeDateTime(this DateTime iTime, int iHour, int iMinute, int iSecond)
	{
		return new DateTime(iTime.Year, iTime.Month, iTime.Day, iHour, iMinute, iSecond, iTime.Kind);
	}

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
	/// A hero's skills at the levels saved for it, slot by slot. For the player's own heroes a
	/// skill not yet learned (level 0) is left out; other heroes use it at level 1.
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
			ushort level = iSave.skillLv != null && i < iSave.skillLv.Length ? iSave.skillLv[i] : (ushort)0;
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

	/// <summary> The first normal attack of a weapon kind: skill id equal to the kind's value. </summary>
	public static ushort GetNormalAttackID(this EWeapon iWeapon)
	{
		return (ushort)iWeapon;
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
