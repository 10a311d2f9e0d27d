/*
 * Stage runtime records: a show event with free-form parameters, an extra skill with a stack
 * count, and team and defense info with five warrior slots per player.
 */
using System.Collections.Generic;

public class StageShow
{
	public EStageShow kind;
	public object[] parameters;

	/// <summary>
	/// params stores the array as given. Passing an object[] keeps that same array, and passing no
	/// extra arguments gives an empty one.
	/// </summary>
	public StageShow(EStageShow kind, params object[] paramList)
	{
		this.kind = kind;

		this.parameters = paramList;
	}
}

public class WarriorExtraSkill
{
	public ushort skillId;
	public byte skillLv;
	public byte stack;
}

public class ArathiBasinStageInfo
{
	public uint guildId;
    public uint[] roleId = new uint[3];
}

public class PlayerTeamInfo
{
    public uint roleId;
    public string name = string.Empty;
    public ushort level;
    public uint score;
    public EWeapon weapon;
    public ushort[] warrior = new ushort[5];
    public ushort[] warriorLv = new ushort[5];
}
public class ArathiBasinDefenseInfo
{
	public ushort activityId;
	public ushort stageId;
	public string guildName = string.Empty;
	public List<PlayerTeamInfo> playerInfo = new List<PlayerTeamInfo>();
}
