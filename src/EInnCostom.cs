/// <summary>
/// Byte enum of seven options numbered 1 to 7, with None at 0.
/// </summary>
public enum EInnCostom : byte
{
	None = 0,
	HotSpring = 1,
	Wine = 2,
	FamousStateOne = 3,
	Money = 4,
	FamousStateTwo = 5,
	Eat = 6,
	FamousStateThree = 7
}
