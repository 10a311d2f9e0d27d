/// <summary>
/// Main kinds of protocol; the Steel game is 22 (Protocol_022_031), the activities 20
/// (Protocol_020_060 answers the activity info).
/// </summary>
public enum ECommand : byte
{
	Steel = 22,
	Activity = 20
}
