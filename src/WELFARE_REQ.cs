/// <summary>
/// Welfare requests (main kind 9); fetching the reward is 57, as Protocol_009_057.
/// </summary>
public enum WELFARE_REQ : byte
{
	WELFARE_FETCH_REWARD = 57
}
