/*
 * Describes one transport task: availability, mission string, opening level, NPC icons, fight
 * point figures, hero slot, duration in hours and minutes, and rewards.
 */
using UnityEngine;

public struct TransportData
{
	public ushort Id;
	public bool available;
	public uint MissionSrtId;
	public byte OpenLevel;
	[myatt(4)]
	public ushort[] NpcIconAry;
	public uint NpcTotalFP;
	public ushort PointHeroId;
	public ushort PointSuggestFP;
	public ushort PointMaxFP;
	public byte TansportHour;
	public byte TansportMin;
	[myatt(5)]
	public RewardData[] RewardDataAry;
}
