/// <summary>
/// 移动请求发出者
/// </summary>
public enum EMoveSender : byte
{
	//无
	None = 0,
	//玩家
	Player = 1,
	//AI
	AI = 2,
	//服务器
	Server = 3
}
