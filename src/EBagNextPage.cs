/// <summary>
/// Page the bag opens on; UIBag unboxes it as an int tab index.
/// </summary>
public enum EBagNextPage
{
	Material
}
