/*
 * Describes one tutorial entry: kind, name, open flag and three content references.
 */
using UnityEngine;

public struct TutorialData
{
	public byte ID;
	public ETutorialKind Kind;
	public uint Name;
	public bool IsOpen;
	public uint Content_Terms;
	public uint Content_Award;
	public uint Content;
}
