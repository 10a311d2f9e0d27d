public enum WELFARE_REQ : byte
{
	WELFARE_FETCH_REWARD
}
