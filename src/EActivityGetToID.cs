/// <summary>
/// A byte enum holding a single value, Null, equal to zero.
/// </summary>
public enum EActivityGetToID : byte
{
	Null
}
