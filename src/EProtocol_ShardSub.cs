public enum EProtocol_ShardSub : byte
{
	HiddenTreasureAllRecord
}
