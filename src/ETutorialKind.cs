/// <summary>
/// Tutorial tabs; values start at 1.
/// </summary>
public enum ETutorialKind : byte
{
	Battle = 1
}
