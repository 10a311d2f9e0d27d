/*
 * Pairs a status ID with a level, both unsigned 16-bit values.
 */
using UnityEngine;

public struct StatusVerify
{
	public ushort ID;
	public ushort Level;
}
