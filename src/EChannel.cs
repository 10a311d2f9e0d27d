public enum EChannel
{
	World,
	Guild,
	Public,
	Whisper,
	System
}
