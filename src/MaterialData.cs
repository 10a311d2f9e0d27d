/*
 * Pairs a material identifier with a quantity held in one byte, so 0 to 255.
 */
using UnityEngine;

public struct MaterialData
{
	public ushort materialID;
	public byte num;
}
