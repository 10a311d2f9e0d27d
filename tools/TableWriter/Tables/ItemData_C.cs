public static partial class Tables
{
    static void ItemData_C()
    {
        // Id and icon are u16, while name, price and description are u32, since text ids such as
        // 941201 would overflow a u16's 65535. effects gives five slots of kind, value and
        // refinedID, and tip gives ten u16s. Rows write kind and color either by name (Sword,
        // Purple in Equipment.cs) or by number (color=1 here, kind 21 for the boots). Id, name,
        // available and kind come by position, and icon and the rest by name. Items 1102 and 1104
        // set effects.1.kind=9 without a value.
        Table("ItemData_C", StructReader.ReadItemDataArray, @"
            Id:u16 name:u32 available:bool kind:u8 icon:u16 modelType:u8 stackLimit:u16 outValueStrengthenID:u16
            SpecialWeaponsID:u16 inValueStrengthenID:u16 NullID:u16 price:u32 tradeSearchType:u8 color:u8
            rareWord:u8 effects:5*{kind:u16 value:u16 refinedID:u16} enchantKind:u16 enchantValueID:u16
            equipUpgradeItem:u16 equipNextLevelItem:u16 equipMergeID:u16 limitFlag:u8 shine:bool description:u32
            tip:10*u16", @"
# Id name available kind icon ... (kind by name: Sword, Clothes, Tonic, WarriorTonic, LuckyBag, Gem, ComposeMaterial)
# the empty slot's row: a hero's empty piece (Warrior.GetWarriorBag gives Id 0) is looked up and its color read (UIEquipGem)
0 0 false 0 0
1001 14001 true Sword icon=1001 stackLimit=1 price=100 color=1 effects.0.kind=1 effects.0.value=20 description=14101
1002 14002 true Clothes icon=1002 stackLimit=1 price=80 color=1 effects.0.kind=2 effects.0.value=10 description=14102
1101 14003 true Tonic icon=1101 stackLimit=99 price=20 color=1 effects.0.kind=1 effects.0.value=200 description=14103
1102 14004 true WarriorTonic icon=1102 stackLimit=99 price=50 color=2 effects.0.kind=1 effects.0.value=100 effects.1.kind=9 description=14104
1201 14005 true LuckyBag icon=1201 stackLimit=99 price=10 color=2 effects.0.kind=1 description=14105
1301 14006 true Gem icon=1301 stackLimit=99 price=200 color=3 description=14106
1401 14007 true ComposeMaterial icon=1401 stackLimit=999 price=5 color=1 description=14107
1003 14008 true PoleWeapon icon=1003 stackLimit=1 price=150 color=2 effects.0.kind=1 effects.0.value=30 description=14108
1004 14009 true Clothes icon=1004 stackLimit=1 price=120 color=2 effects.0.kind=2 effects.0.value=15 description=14109
1103 14010 true Tonic icon=1103 stackLimit=99 price=60 color=2 effects.0.kind=1 effects.0.value=600 description=14103
1104 14011 true WarriorTonic icon=1104 stackLimit=99 price=150 color=3 effects.0.kind=1 effects.0.value=500 effects.1.kind=9 description=14104
1202 14012 true LuckyBag icon=1202 stackLimit=99 price=30 color=3 effects.0.kind=2 description=14105
1302 14013 true Gem icon=1302 stackLimit=99 price=200 color=3 description=14110
1402 14014 true ComposeMaterial icon=1402 stackLimit=999 price=3 color=1 description=14107
");
    }
}
