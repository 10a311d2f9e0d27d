/*
 * Places guide text by its context id at an x and y position.
 */
using UnityEngine;

public struct RGContextInfo
{
	public uint ContextID;
	public ushort ContentPosX;
	public ushort ContentPosY;
}
