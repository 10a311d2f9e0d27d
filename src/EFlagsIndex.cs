/// <summary>
/// Ushort enum whose only member sits at 2411, not at 0.
/// </summary>
public enum EFlagsIndex : ushort
{
	FLAGS_2411 = 2411
}
