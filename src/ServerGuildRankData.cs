/*
 * Holds one guild ranking row: guild name, level, boss name, member count and info.
 */
using UnityEngine;

public struct ServerGuildRankData
{
	public string GuildName;
	public ushort GuildLv;
	public string BossName;
	public ushort MemberCount;
	public string ShortInfo;
}
