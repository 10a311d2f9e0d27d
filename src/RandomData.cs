/*
 * Pairs an ID with a value, both stored as unsigned 16-bit numbers.
 */
using UnityEngine;

public struct RandomData
{
	public ushort ID;
	public ushort Value;
}
