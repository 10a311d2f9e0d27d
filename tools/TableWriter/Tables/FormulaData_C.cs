public static partial class Tables
{
    static void FormulaData_C()
    {
        // Row 1 uses formula 2 with A 100 and B 10, so a param of 3 gives 100 + 10 x 3 = 130. The
        // other rows use formula 1 and give their A.
        Table("FormulaData_C", StructReader.ReadFormulaDataArray, @"
            Id:u16 formulaNo:u8 A:u16 B:u16 C:u16 D:u16 E:u16", @"
# Id formulaNo A B C D E (1: A; 2: A + B x param); 2 a skill's cool-down in seconds (FightUnit waits ten at the least)
1 2 100 10
2 1 10
3 1 300
4 1 2000
# a hero's seventh skill learned (MSkillInfo, SkillData's CostItemID): one book
285 1 1
");
    }
}
