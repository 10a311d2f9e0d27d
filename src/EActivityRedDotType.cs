public enum EActivityRedDotType
{
	Normal,
	Pvp,
	Interface
}
