/*
 * Holds the data for a battle between two guilds, and log entries that record moves and kills
 * between their players.
 */
using UnityEngine;

public struct GuildChallengeTotalData
{
    //原有資料
    [myatt(2)]
    public GuildChallengeGuildData[] TeamArray;

    /// <summary>
    /// Call before use: it allocates two teams of 100 player slots each, and sets every guild and
    /// player name to empty instead of null.
    /// </summary>
    public void Init()
    {
        TeamArray = new GuildChallengeGuildData[2];
        for(int i =0;i<TeamArray.Length;i++)
        {
            TeamArray[i].GuildName = string.Empty;
            TeamArray[i].PlayerData  = new GuildChallengePlayerData[100];
            for(int j=0;j<TeamArray[i].PlayerData.Length;j++)
            {
                TeamArray[i].PlayerData[j].PlayerName = string.Empty;
            }
        }
    }
}

public class GuildChallengeBattleLog
{
    /// <summary>
    /// Each trigger time pairs with the matching Is…Trigger flag below.
    /// </summary>
    public float MoveEventTriggerMoment;
    public float KillEventTriggerMoment;
    public bool IsMoveEventTrigger;
    public bool IsKillEventTrigger;

    public GuildChallengePlayerData KillerData;
    public GuildChallengePlayerData DeadGuyData;

    public RoleController KillerRole;
    public RoleController DeadGuyRole;

    public string KillerGuildName;
    public string DeadGuyGuildName;
}
