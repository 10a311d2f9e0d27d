public enum EMessage : byte
{
	C2G_GUILD,
	C2G_RANK
}
