/*
 * Pairs an integer attribute value with a byte count.
 */
using UnityEngine;

public struct WarriorExtraAttributeValue
{
	public int value;
	public byte num;
}
