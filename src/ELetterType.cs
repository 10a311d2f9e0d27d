/// <summary>
/// 站内信种类
/// </summary>
public enum ELetterType : byte
{
	//系统
	System = 0,
	//拍卖
	Auction = 1,
	//侠侣
	Heroes = 2
}
