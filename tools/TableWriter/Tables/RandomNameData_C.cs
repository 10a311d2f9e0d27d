public static partial class Tables
{
    static void RandomNameData_C()
    {
        // Three name rows, all in group 0 with combineName set; each gives a surname plus single-
        // and double-character given names for boys and girls.
        Table("RandomNameData_C", StructReader.ReadRandomNameDataArray, @"
            groupIndex:u8 combineName:bool lastName:str firstNameBoySingle:str firstNameGirlSingle:str
            firstNameBoyDouble:str firstNameGirlDouble:str", @"
# groupIndex combineName lastName firstNameBoySingle firstNameGirlSingle firstNameBoyDouble firstNameGirlDouble
0 true 林 風 蘭 天宇 美華
0 true 陳 浩 雪 長青 若蘭
0 true 王 俊 燕 雲飛 婉清
");
    }
}
