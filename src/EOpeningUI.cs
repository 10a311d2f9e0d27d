/// <summary>
/// 在界面正打开中的界面
/// </summary>
public enum EOpeningUI : byte
{
	/// <summary>
	/// Non is zero, meaning no interface is currently opening.
	/// </summary>
	Non = 0,
	Guild = 1,
	Friend = 2,
    Rank = 3,
    DaDoo = 4,
    Chat = 5
}
