/// <summary>
/// Numbered flags stored as a byte; PinJiuMessage is 0.
/// </summary>
public enum FlagIndex : byte
{
	PinJiuMessage
}
