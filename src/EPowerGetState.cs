/// <summary>
/// Byte enum of three power claiming states, numbered 0 to 2.
/// </summary>
public enum EPowerGetState : byte
{
	NotGet,
	WaitGet,
	GetEnd
}
