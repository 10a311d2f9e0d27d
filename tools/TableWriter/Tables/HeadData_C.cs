public static partial class Tables
{
    static void HeadData_C()
    {
        Table("HeadData_C", DataReader.ReadHeadIconDataTypeArray, @"
            ID:u8 Type:u8 Option:u8 Limit:u32 IconNo:u16 Function:u32", @"
# each gender's first head (type 3: Option 2 a boy's, 1 a girl's), a role's head until it chooses one
1 3 2 0 1 0
2 3 1 0 2 0
# the first frame (type 1), which UISystem's frame list begins with
3 1 0 0 3 0
");
    }
}
