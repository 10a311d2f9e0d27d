/// <summary>
/// Bloody Octagon requests (main kind 33), as their answers: entering 1 (Protocol_033_001), the
/// settings 3 (Protocol_033_003), the ranking 5 (Protocol_033_005).
/// </summary>
public enum EBattle_Bloody : byte
{
	Other = 3,
	Enter = 1,
	Rank = 5
}
