public enum FlagIndex
{
	PinJiuMessage
}
