public enum EBagNextPage
{
	Material
}
