/*
 * Describes one world area: name, type, preface, coordinates and Y rotation, model and background
 * names, level and star limits, starting stage, stage count and chapter string.
 */
using UnityEngine;

public struct WorldData
{
	public ushort ID;
	
	public uint AreaName;
	
	public byte Type;
	
	public byte AreaPreface;
	
	public ushort Coord_X;
	
	public ushort Coord_Y;
	
	public ushort Coord_Z;
	
	public ushort Rotate_Y;
	
	public string ModelName;
	
	public string StageBGName;
	
	public ushort LevelLimit;
	
	public ushort PrefaceSign;
	
	public ushort StarLimit;
	
	public ushort StartStage;
	
	public byte StageCount;
	
	public uint ChaptersStr;
}
