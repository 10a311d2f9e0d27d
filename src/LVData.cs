/*
 * Holds per-level figures: the level, two experience amounts, three maximum values and a features
 * value.
 */
using UnityEngine;

public struct LVData
{
	public ushort m_Level;
	public uint m_RequireExp;
	public uint m_KnightExp;
	public ushort m_PhysicalMAX;
	public ushort m_EnergyMAX;
	public ushort m_FriendsMAX;
	public uint m_NewFeatures;
}
