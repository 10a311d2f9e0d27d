public enum EAttachKind
{
	Non,
	Common,
	Lucky,
	Hero,
	AddCash
}
