/// <summary>
/// Stage requests (main kind 10) that no reply answers. Found by name: the fight check is 64, a
/// free sub after the stage results (10-59 to 10-63), sent just before the leave request.
/// </summary>
public enum EGamePlayProtocol : byte
{
	EGPP_NumericalVerify = 64
}
