/*
 * Holds a hero count together with an array of arena hero records.
 */
using UnityEngine;

public struct SArenaHeroInfo
{
	public byte m_HeroCount;
	public SArenaHeroData[] m_HeroInfo;
}
