/// <summary>
/// Main kinds of protocol; the Steel game is 22 (Protocol_022_031).
/// </summary>
public enum ECommand : byte
{
	Steel = 22,
	Activity
}
