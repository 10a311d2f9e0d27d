/// <summary>
/// A byte enum whose only value, None, is zero.
/// </summary>
public enum EActivity : byte
{
	None
}
