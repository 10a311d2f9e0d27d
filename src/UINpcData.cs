/*
 * Holds UI display settings for one NPC: a HUD flag, box and offset coordinates, scaling, angles,
 * distance, width, a year-month-day date and the interface method.
 */
using UnityEngine;

public struct UINpcData
{
	public ushort Id;
	public byte HUDShow;
	public ushort BoxC_X;
	public ushort BoxC_Y;
	public ushort BoxC_Z;
	public ushort Offset_X;
	public ushort Offset_Y;
	public ushort Offset_Z;
	public byte Scaling;
	public ushort Improve;
	public ushort Angle;
	public ushort Rot;
	public ushort Distance;
	public ushort Wide;
	public ushort Year;
	public byte Month;
	public byte Day;
	public EInterFaceKind Method;
}
