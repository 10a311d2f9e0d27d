public static partial class Tables
{
    static void RandomNameData_C()
    {
        Table("RandomNameData_C", StructReader.ReadRandomNameDataArray, @"
            groupIndex:u8 combineName:bool lastName:str firstNameBoySingle:str firstNameGirlSingle:str
            firstNameBoyDouble:str firstNameGirlDouble:str", @"
# groupIndex combineName lastName firstNameBoySingle firstNameGirlSingle firstNameBoyDouble firstNameGirlDouble
0 true Lin Feng Lan Yun Mei
0 true Chen Hao Xue Tian Hua
0 true Wang Jun Yan Long Qing
");
    }
}
