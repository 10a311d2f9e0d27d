/*
 * Combines a hero's saved data and equipment with a fate flag.
 */
using UnityEngine;

public struct SArenaHeroData
{
	public WarriorSaveData m_HeroData;
	public WarriorSaveBagData m_HeroEquipage;
	public bool m_IsFate;
}
