/// <summary>
/// 道具的使用标志
/// "Reserve1"==0 不是每日一道具                         
/// "Reserve1"==1 每日登陆，每天使用一次                 
/// "Reserve1"==2 每日登陆，连续登陆必须挨着使用(新道具)  
/// </summary>
public enum ELoginreward : byte
{
	/// <summary>
	/// Values zero to two match the Reserve1 meanings listed above.
	/// </summary>
	None = 0,
	DailyLogin = 1,
	ContinueLogin = 2,
	Online = 3,
	Activity = 4
}
