/*
 * Links one story id to a warrior id and five stage ids.
 */
using UnityEngine;

public struct StoryData
{
	public ushort StoryID;
	public ushort WarriorID;
	public ushort StageID_1;
	public ushort StageID_2;
	public ushort StageID_3;
	public ushort StageID_4;
	public ushort StageID_5;
}
