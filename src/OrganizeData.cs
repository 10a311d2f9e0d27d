/*
 * Holds per-guild-level figures: development, boss and member counts, plus activity open bytes.
 */
using UnityEngine;

public struct OrganizeData
{
	public ushort GuildLv;
	public uint GuildDevelope;
	public byte GuildSecBossNum;
	public byte GuildMemberNum;
	public byte buschNum;
	public byte buschMaxNum;
	[myatt(2)]
	public byte[] ActivityOpen;
}
