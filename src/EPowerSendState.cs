/// <summary>
/// Byte enum of two power sending states, numbered 0 and 1.
/// </summary>
public enum EPowerSendState : byte
{
	NotSend,
	SendEnd
}
