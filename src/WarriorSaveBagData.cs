/*
 * Wraps a warrior's saved equipment as an array of bag item records.
 */
using UnityEngine;

public struct WarriorSaveBagData
{
	[myatt(6)]
	public WarriorBagData[] WarriorBagData;
}
