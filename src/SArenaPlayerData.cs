/*
 * Describes one arena player: team kind, rank, total fire, name, NPC and role head ids, and level.
 */
using UnityEngine;

public struct SArenaPlayerData
{
	public byte m_TeamKind;
	public ushort m_Rank;
	public uint m_TotalFire;
	public string m_PlayerName;
	public ushort m_NpcId;
	public ushort m_NPCRoleHeadId;
	public byte m_RoleHeadId;
	public ushort m_RoleLv;
}
