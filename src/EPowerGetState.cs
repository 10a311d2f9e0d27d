public enum EPowerGetState
{
	NotGet,
	WaitGet,
	GetEnd
}
