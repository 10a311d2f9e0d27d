/*
 * A team roster. The constructor always fills exactly three non-null mate slots, stored alongside
 * a leader index.
 */
using UnityEngine;

public class TeamMateInfo
{
	public class TeamMate
	{
		public uint roleId;
		public string name = string.Empty;
		public bool ready;
		public uint score;
		public ushort weaponId;
	}
	
	public uint teamId;
	public byte leaderIndex;
	public TeamMate[] mates;
	
	public TeamMateInfo()
	{
		teamId = 0;
		leaderIndex = 0;
		
		mates = new TeamMate[3];
		for (int i = 0; i < mates.Length; i++)
		{
			mates[i] = new TeamMate();
		}
	}
}
