/*
 * Groups an id with an array of special weapon effect kind-value pairs.
 */
using UnityEngine;

public struct SpecialattrData
{
	public ushort Id;
	[myatt(8)]
	public SpecialWeaponsEffectData[] SpecialWeaponsEffect;
}
