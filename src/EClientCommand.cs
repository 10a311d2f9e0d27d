public enum EClientCommand
{
	C2GS_PlayerExData
}
