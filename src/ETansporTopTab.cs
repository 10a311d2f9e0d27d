/// <summary>
/// Byte enum of seven top tabs, numbered 0 to 6.
/// </summary>
public enum ETansporTopTab : byte
{
	CanAccept,
	Tansporting,
	TansportFinish,
	CanRobbery,
	Robberying,
	RobberyFinish,
	CanRevenge
}
