/// <summary>
/// Byte enum: Non is 0, then three guild destinations 1–3.
/// </summary>
public enum EWhereToGuild : byte
{
	Non,
	Main,
	Feats,
	Mission
}
