/*
 * Describes one recall dialog entry: its opening flag, name reference and dialog id.
 */
using UnityEngine;

public struct RecallDialogData
{
	public ushort OpenFlag;
	public uint DialogName;
	public ushort DialogID;
}
