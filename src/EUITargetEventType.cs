/// <summary>
/// UILink ids (UILink.OpenUI) that a source of an item opens.
/// </summary>
public static class EUITargetEventType
{
	public const byte ShowQuickener = 23;
	public const byte ShowCharge = 40;
	public const byte ShowStageFriend = 21;
	public const byte ShowMail = 5;
	public const byte ShowChallenge = 24;
	public const byte ShowGachaBag = 3;
	public const byte ShowGachaProb = 32;
	public const byte ShowActivity = 4;
	public const byte ShowAchievement = 31;
	public const byte ShowFetchScrap = 26;
	public const byte ShowPVPBattle = (byte)EUILink.arena;
}
