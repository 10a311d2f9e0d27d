/// <summary>
/// Main kinds of protocol; the Bloody Octagon is 33 (Protocol_033_*).
/// </summary>
public enum EService : byte
{
	BATTLE_Bloody = 33
}
