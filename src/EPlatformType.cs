/// <summary>
/// Byte enum of two platforms, 0 and 1; Max, 2, counts them.
/// </summary>
public enum EPlatformType : byte
{
	Android_Submittal,
	Android,
	Max
}
