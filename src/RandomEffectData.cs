/*
 * Holds an effect id with a minimum and a maxAdd amount, all ushort.
 */
using UnityEngine;

public struct RandomEffectData
{
	public ushort effect;
	public ushort min;
	public ushort maxAdd;
}
