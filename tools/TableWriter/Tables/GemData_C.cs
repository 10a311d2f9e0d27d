public static partial class Tables
{
    static void GemData_C()
    {
        // Gems 1301 and 1302 give effect kinds 1 and 2 at value 10 for a needMoney of 100; both
        // have nextId 0, so neither names a next gem.
        Table("GemData_C", StructReader.ReadGemDataArray, @"
            index:u16 id:u16 effectId1:u16 value1:u16 effectId2:u16 value2:u16 nextId:u16 needMoney:u32
            needGemId:u16 needGemValue:u16 needSpecialId:u16 needSpecialValue:u16 lvPicture:u16", @"
# index id effectId1 value1 effectId2 value2 nextId needMoney ...
1 1301 1 10 0 0 0 100
2 1302 2 10 0 0 0 100
");
    }
}
