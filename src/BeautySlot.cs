/// <summary>
/// Value struct pairing a byte slot with a ushort beautyId.
/// </summary>
public struct BeautySlot
{
    public byte slot;
    public ushort beautyId;
}
