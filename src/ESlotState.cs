/// <summary>
/// Byte enum of three slot states, numbered 0 to 2.
/// </summary>
public enum ESlotState : byte
{
	Empty,
	ImIn,
	Lock
}
