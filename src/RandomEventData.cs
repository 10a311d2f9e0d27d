/*
 * Describes one random event by byte id, kind and a numeric string reference.
 */
using UnityEngine;

public struct RandomEventData
{
	public byte id;
	public ERandomEventKind kind;
	public uint eventString;
}
