/*
 * Describes one guide check as a check kind plus two ushort values.
 */
using UnityEngine;

public struct RGConditionInfo
{
	public ERGCheckKind Kind;
	public ushort Value_1;
	public ushort Value_2;
}
