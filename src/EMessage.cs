/// <summary>
/// Main kinds of protocol; the guild is 21 (the Protocol_021_* replies).
/// </summary>
public enum EMessage : byte
{
	C2G_GUILD = 21,
	C2G_RANK
}
