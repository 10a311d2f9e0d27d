public enum ESlotState
{
	ImIn,
	Lock,
	Empty
}
