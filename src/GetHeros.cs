/// <summary>
/// Describes an item grant and whether it is a hero. The item definition is looked up using the id
/// as given. Ids 43001–43048 are heroes, with HeroID = id − 43000, so 43005 gives 5. For Scrap,
/// ObjID becomes id − 1000, so 43005 gives 42005. Any other id forces the type to None and HeroID
/// to 0.
/// </summary>
public struct GetHeros
{
    /// <summary> 判別類型(None:不是俠客 Intact:完整 Scrap:碎片) </summary>
    public EGetHero type; 

    /// <summary> 俠客ID </summary>
    public byte HeroID;

    /// <summary> 物品ID </summary>
    public ushort ObjID;

    /// <summary> 物品數量 </summary>
    public ushort ObjNum;

    public ItemData ItemData;

    public GetHeros(ushort iID, ushort Num, EGetHero iType)
    {
        ObjID = iID;
        ObjNum = Num;
        type = iType;

        if (Singleton<Data>.Inst.itemData.ContainsKey(ObjID))
            Singleton<Data>.Inst.itemData.TryGetValue(ObjID, out this.ItemData);
        else
        {
            this.ItemData = default(ItemData);
            D.Log("找不到物品索引!!");
        }

        if (iID >= 43001 && iID <= 43048)
        {
            HeroID = (byte)(iID - 43000);

            if (type == EGetHero.Intact)
                ObjID = iID;
            else if (type == EGetHero.Scrap)
                ObjID = (ushort)(iID - 1000);
            else
                D.Log("整隻俠客物品ID正確，但沒給類型[整隻]或[碎片]");
        }
        else
        {
            type = EGetHero.None;
            HeroID = 0;
        }
    }
}
