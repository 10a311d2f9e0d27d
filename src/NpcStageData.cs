/*
 * Places an NPC in a stage with rank, level correction and mode, ties its appearing and
 * disappearing to mission states, and sets faction, distribution, HP bars, clearance rule and an
 * HP alert.
 */
using UnityEngine;

public struct NpcStageData
{
	public ushort Id;
	public ushort npcId;
	public uint name;
	public uint title;
	public ENpcRank rank;
	public ERankAdd rankAdd;
	public ushort levelCorrection;
	public ENpcMode mode;
	public ushort appearMissionId;
	public EMissionState appearMissionState;
	public ushort disappearMissionId;
	public EMissionState disappearMissionState;
	public byte faction;
	public ushort distributionRange;
	public ushort distributionCount;
	public byte hpBarCount;
	public EKILLALL Clearance;
	public uint hpAlert;
}
