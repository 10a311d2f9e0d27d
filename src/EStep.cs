/// <summary>
/// Byte enum: Non is 0, then two steps, 1 and 2.
/// </summary>
public enum EStep : byte
{
	Non,
	TransportInfo,
	EditTeam
}
