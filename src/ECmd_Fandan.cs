public enum ECmd_Fandan : byte
{
	FanDanInfo,
	GetBufferId
}
