/// <summary>
/// Ranks run from None at 0 to Legend at 5; MAX equals Legend, not one past it.
/// </summary>
public enum EHeroRank : byte
{
	None = 0,
	Normal = 1,
	Good = 2,
	Nonpareil = 3,
	God = 4,
	Legend = 5,
	MAX = 5
}
