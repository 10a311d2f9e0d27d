/// <summary>
/// 登陆类型
/// </summary>
public enum ELoginType : byte
{
	//首次登陆
	First = 1,
	//改变账户登陆
	ChangeAccount = 2
}
