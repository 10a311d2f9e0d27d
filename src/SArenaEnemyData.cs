/*
 * Holds an enemy count together with an array of arena player records.
 */
using UnityEngine;

public struct SArenaEnemyData
{
	public byte m_EnemyCount;
	public SArenaPlayerData[] m_EnemyInfo;
}
