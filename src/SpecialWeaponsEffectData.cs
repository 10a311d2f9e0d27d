/*
 * Pairs a special weapon effect kind with its value, both ushort.
 */
using UnityEngine;

public struct SpecialWeaponsEffectData
{
	public ushort kind;
	public ushort value;
}
