/// <summary>
/// Two explicit codes: Upgrade is 279 and Invite is 280.
/// </summary>
public enum EHeroUpgradeType
{
	Upgrade = 279,
	Invite = 280
}
