/// <summary>
/// Main kinds of protocol; flags are the role kind 2, whose Protocol_002_003 (type 51) echoes a
/// changed flag to RookieGuideMgr.RcvFlagChage.
/// </summary>
public enum ProtocolKind : byte
{
	Flag = 2
}
