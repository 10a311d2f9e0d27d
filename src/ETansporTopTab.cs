public enum ETansporTopTab
{
	CanAccept,
	Tansporting,
	TansportFinish,
	CanRobbery,
	Robberying,
	RobberyFinish,
	CanRevenge
}
