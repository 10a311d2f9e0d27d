/*
 * Combines a warrior's saved data and equipment with a relation byte.
 */
using UnityEngine;

public struct WarriorAttr
{
	public WarriorSaveData Self;
	public WarriorSaveBagData Equips;
	public byte Relation;
}
