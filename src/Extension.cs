using System;
using UnityEngine;

/// <summary>
/// The game's helpers on engine objects (finding children, showing, placing and parenting) and
/// on plain values; those on the game's own values are in Extension.2.cs.
/// </summary>
public static partial class Extension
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

	/// <summary> Adds a T to the child at the path; null when there is no such child. </summary>
	public static T AddComponent<T>(this GameObject iObj, string iPath) where T : Component
	{
		Transform child = iObj.transform.Find(iPath);
		return child != null ? child.gameObject.AddComponent<T>() : null;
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

	public static bool IsNullOrEmpty(this string iText)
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

	#endregion
}
