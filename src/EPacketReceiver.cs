public enum EPacketReceiver : byte
{
	AppAuth,
	RoleBasic,
	CatActivityRedDot,
	StageBasic
}
