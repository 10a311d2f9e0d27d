/*
 * Holds one money-roll entry with its cost, base amount and total, each a ushort.
 */
using UnityEngine;

public struct MoneyRollData
{
	public byte Id;
	public ushort Cost;
	public ushort Basis;
	public ushort Total;
}
