/// <summary>
/// Ushort enum of two daily behavior flags, numbered 0 and 1.
/// </summary>
public enum ERoleDailyBehaviorFlag : ushort
{
	STAR_ACTIVITY_TIPS_HERO_EYE_SIGHT,
	TIPS_HERO_EYE_SIGHT
}
