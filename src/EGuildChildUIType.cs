/// <summary>
/// Byte enum running from Info at 0 through GuildList at 5, with Non last at 6.
/// </summary>
public enum EGuildChildUIType : byte
{
	Info = 0,
	Build = 1,
	Party = 2,
	War = 3,
    Store = 4,
    GuildList = 5,
    Non = 6
}
