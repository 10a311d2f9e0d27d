/// <summary>
/// 抽取模式
/// </summary>
public enum EIndianaPlayMode
{
	/// <summary>
	/// Values equal the draw counts, so Play_Ten_Times casts to the integer 10.
	/// </summary>
	Play_Once = 1,
	Play_Ten_Times = 10
}
