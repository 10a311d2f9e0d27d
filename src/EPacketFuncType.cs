/// <summary>
/// Main kinds of protocol; the treasure map screen is 6 (Protocol_006_049 to 059).
/// </summary>
public enum EPacketFuncType : byte
{
	UI = 6
}
