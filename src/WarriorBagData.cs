/*
 * Describes one bag item: id, intensify value, effect indexes, gem ids, enchant level and
 * experience, and a byte array.
 */
using UnityEngine;

public struct WarriorBagData
{
	public int Id;
	public ushort IntensifyVal1;
	[myatt(5)]
	public ushort[] EffectIdx;
	[myatt(3)]
	public ushort[] GemID;
	public byte EnchantLv;
	public ushort EnchantExp;
	[myatt(14)]
	public byte[] Yubi;
}
