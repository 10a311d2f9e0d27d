/// <summary>
/// Attribute effects: None at zero and SilverCoin at one.
/// </summary>
public enum EAttributeEffect : byte
{
	None,
	SilverCoin
}
