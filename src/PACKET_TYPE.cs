public enum PACKET_TYPE : byte
{
	GUILD_REQUEST
}
