/// <summary>
/// Attachment kinds: Non at zero, then Common, Lucky, Hero and AddCash.
/// </summary>
public enum EAttachKind : byte
{
	Non,
	Common,
	Lucky,
	Hero,
	AddCash
}
