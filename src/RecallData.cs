/*
 * Describes one recall chapter: title and name references, background pack, unlock and share
 * flags, dialog entries, warrior story ids and sharing texts.
 */
using UnityEngine;

public struct RecallData
{
	public ushort ChapterID;
	public uint ChapterTitle;
	public uint ChapterName;
	public string BackgroundSavePackName;
	public ushort ChapterUnlockFlag;
	public ushort IsSharedFlag;
	[myatt(25)]
	public RecallDialogData[] DialogData;
	[myatt(4)]
	public ushort[] WarriorStory;
	public string ShareIconURL;
	public uint ShareMainTitle;
	public uint ShareSecondTitle;
}
