/// <summary>
/// Treasure hunt requests (main kind 6); fighting again is 54, answered by Protocol_006_054.
/// </summary>
public enum IndianaProID : byte
{
	ReFightReq = 54
}
