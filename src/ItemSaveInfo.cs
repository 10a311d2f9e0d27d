/// <summary>
/// Names one item stack by bag index, item index and stack count, all set through the constructor.
/// </summary>
public class ItemSaveInfo
{
    public ushort bagIndex;
    public ushort itemIndex;
    public ushort stackCount;

    public ItemSaveInfo(ushort bagIndex, ushort itemIndex, ushort stackCount)
    {
        this.bagIndex = bagIndex;
        this.itemIndex = itemIndex;
        this.stackCount = stackCount;
    }
}
