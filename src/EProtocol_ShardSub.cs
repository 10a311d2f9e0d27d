/// <summary>
/// Byte enum holding one sub-protocol number, 50, not starting at 0.
/// </summary>
public enum EProtocol_ShardSub : byte
{
	HiddenTreasureAllRecord = 50
}
