/// <summary>
/// Chat channels; Chat keeps a separate list for each, of at most fifty messages.
/// </summary>
public enum EChannel : byte
{
	World,
	Guild,
	Public,
	Whisper,
	System
}
