/// <summary>
/// Int-based enum with a single member whose value is 0.
/// </summary>
public enum EffectConsts
{
	GameStart
}
