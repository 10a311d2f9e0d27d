public enum EPowerSendState
{
	NotSend,
	SendEnd
}
