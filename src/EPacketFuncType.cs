public enum EPacketFuncType : byte
{
	UI
}
