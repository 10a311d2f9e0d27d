public enum EBagNextPage : byte
{
	Material
}
