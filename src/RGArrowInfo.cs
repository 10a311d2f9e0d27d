/*
 * Positions a guide arrow: rotation, start and end coordinates, and a byte duration.
 */
using UnityEngine;

public struct RGArrowInfo
{
	public ushort Rotation;
	public ushort FromPosX;
	public ushort FromPosY;
	public ushort ToPosX;
	public ushort ToPosY;
	public byte Duration;
}
