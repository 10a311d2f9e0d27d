/// <summary>
/// 技能状态中， 保证以下几个int是相同的 
/// </summary>
public enum EKILLALL
{
	/// <summary>
	/// None is zero and Kill is 1.
	/// </summary>
	None = 0,
	Kill = 1,
}
