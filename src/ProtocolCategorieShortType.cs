public enum ProtocolCategorieShortType : byte
{
	Stage,
	Object
}
