public enum EActivityRedDotType : byte
{
	Normal,
	Pvp,
	Interface
}
