/*
 * A team listing: stage, leader name, and current and maximum member counts.
 */
using UnityEngine;

public class TeamInfo
{
	public ushort stageId;
	public string leaderName = string.Empty;
    public byte mateCount;
	public byte mateMax;
}
