/*
 * Describes an arena opponent, with its name, level, score, weapon, and a list of warriors that
 * each carry their own level, star count and score.
 */
using System.Collections.Generic;
using UnityEngine;
public class PVPEnemyInfo
{
	public string name = string.Empty;
	public ushort level;
	public uint score;
	public EWeapon weapon;

	public List<PVPEnemyWarriorInfo> warriors = new List<PVPEnemyWarriorInfo>();
	public struct PVPEnemyWarriorInfo
	{
		public ushort npcId;
		public ushort level;
		public byte flyLevel;
		public byte star;
		public uint score;
	}
}
