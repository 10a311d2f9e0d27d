/// <summary>
/// Main kinds of protocol, as the Protocol_MMM_* replies: system 1, role 2, zone 4, activities 20.
/// </summary>
public enum EPacketReceiver : byte
{
	AppAuth = 1,
	RoleBasic = 2,
	StageBasic = 4,
	CatActivityRedDot = 20
}
