/// <summary>
/// Byte enum of nine check kinds with consecutive values 0 to 8.
/// </summary>
public enum ERGCheckKind : byte
{
	OpenUI,
	VIP,
	Level,
	Flag,
	GuildLevel,
	GuildBuild,
	Item,
	Gold,
	Cash
}
