/// <summary>
/// Main kinds of protocol; the drinking game is 22 (Protocol_022_015 to 019).
/// </summary>
public enum ECmdSP : byte
{
	ECMD_SP_ACTIVITY = 22
}
