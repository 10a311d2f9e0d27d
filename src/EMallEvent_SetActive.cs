/// <summary>
/// SetActive函数传参
/// NotRight:未达标;	OnStart:进行中;	End:结束
/// </summary>
public enum EMallEvent_SetActive
{
	/// <summary>
	/// NotRight is zero, so unset values read as not met.
	/// </summary>
	NotRight = 0,
	OnStart = 1,
	End = 2
}
