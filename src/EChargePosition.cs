/// <summary>
/// A byte enum holding one value, Back, equal to zero.
/// </summary>
public enum EChargePosition : byte
{
	Back
}
