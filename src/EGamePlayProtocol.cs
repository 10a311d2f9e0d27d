public enum EGamePlayProtocol : byte
{
	EGPP_NumericalVerify
}
