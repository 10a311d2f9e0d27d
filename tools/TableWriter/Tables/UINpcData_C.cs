public static partial class Tables
{
    static void UINpcData_C()
    {
        Table("UINpcData_C", DataReader.ReadUINpcDataArray, @"
            Id:u16 HUDShow:u8 BoxC_X:u16 BoxC_Y:u16 BoxC_Z:u16 Offset_X:u16 Offset_Y:u16 Offset_Z:u16 Scaling:u8
            Improve:u16 Angle:u16 Rot:u16 Distance:u16 Wide:u16 Year:u16 Month:u8 Day:u8 Method:u8", @"
");
    }
}
