/// <summary>
/// The player's teams as the server sends them (2-24): one per ETeamIndex (Stage, AtkCity,
/// BattleWL), three hero ids each. The arrays are made at once so the teams read as empty before
/// the server's list arrives.
/// </summary>
public class DeploySaveData
{
	public struct TeamInfo
	{
		[myatt(Consts.MaxTeamMemberNum)]
		public uint[] HeroIDAy;
	}

	[myatt(3)]
	public TeamInfo[] teamInfo;

	public DeploySaveData()
	{
		teamInfo = new TeamInfo[3];
		for (int i = 0; i < teamInfo.Length; i++)
		{
			teamInfo[i].HeroIDAy = new uint[Consts.MaxTeamMemberNum];
		}
	}
}
