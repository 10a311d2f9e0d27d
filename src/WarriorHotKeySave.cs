/*
 * Saves one hotkey slot as a skill id and its skill level.
 */
using UnityEngine;

public struct WarriorHotKeySave
{
	public ushort skillId;
	public byte skillLv;
}
