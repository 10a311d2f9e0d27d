public enum ESlotState : byte
{
	ImIn,
	Lock,
	Empty
}
