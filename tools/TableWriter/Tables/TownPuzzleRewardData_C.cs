public static partial class Tables
{
    static void TownPuzzleRewardData_C()
    {
        // Row 1 fills only the first of chapter 1's three pairs: 1 star, lucky bag 1.
        Table("TownPuzzleRewardData_C", StructReader.ReadTownPuzzleRewardDataArray, @"
            Id:u8 reward:3*{condition:u16 reward:u16}", @"
# Id (chapter) then three (stars needed, LuckyBagData id)
1 1 1
");
    }
}
