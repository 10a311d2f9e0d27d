public static partial class Tables
{
    static void ItemData_C()
    {
        Table("ItemData_C", StructReader.ReadItemDataArray, @"
            Id:u16 name:u32 available:bool kind:u8 icon:u16 modelType:u8 stackLimit:u16 outValueStrengthenID:u16
            SpecialWeaponsID:u16 inValueStrengthenID:u16 NullID:u16 price:u32 tradeSearchType:u8 color:u8
            rareWord:u8 effects:5*{kind:u16 value:u16 refinedID:u16} enchantKind:u16 enchantValueID:u16
            equipUpgradeItem:u16 equipNextLevelItem:u16 equipMergeID:u16 limitFlag:u8 shine:bool description:u32
            tip:10*u16", @"
");
    }
}
