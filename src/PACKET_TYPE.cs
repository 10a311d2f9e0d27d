/// <summary>
/// Main kinds of protocol; guild requests are 21 (the Protocol_021_* replies).
/// </summary>
public enum PACKET_TYPE : byte
{
	GUILD_REQUEST = 21
}
