/*
 * Holds a leader hero's summary: level, identifier, grade and a fight value.
 */
using UnityEngine;

public struct LeaderHeroData
{
	public ushort HeroLv;
	public byte HeroID;
	public byte HeroGrade;
	public ushort HeroFight;
}
