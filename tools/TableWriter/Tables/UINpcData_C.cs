public static partial class Tables
{
    /// <summary>
    /// Declares the layout of the NPC screens and rows 1 to 12; StartLoginTown and Society add rows
    /// 13 to 15.
    /// </summary>
    static void UINpcData_C()
    {
        // Method is a u8 written by name, and it picks the screen the NPC opens. An NpcData_C
        // row's AIID selects a row here: NPC 116 has AIID 14, whose Method is UITenshaDan. Every
        // row sets its first nine fields the same way: a box of 200 on each axis, offset Y 100 and
        // scaling 100.
        Table("UINpcData_C", DataReader.ReadUINpcDataArray, @"
            Id:u16 HUDShow:u8 BoxC_X:u16 BoxC_Y:u16 BoxC_Z:u16 Offset_X:u16 Offset_Y:u16 Offset_Z:u16 Scaling:u8
            Improve:u16 Angle:u16 Rot:u16 Distance:u16 Wide:u16 Year:u16 Month:u8 Day:u8 Method:u8", @"
# Id HUDShow BoxC_X BoxC_Y BoxC_Z Offset_X Offset_Y Offset_Z Scaling Improve Angle Rot Distance Wide Year Month Day Method
1 2 200 200 200 0 100 0 100 Method=UIMall
2 2 200 200 200 0 100 0 100 Method=UIMission
3 2 200 200 200 0 100 0 100 Method=UIBag
4 2 200 200 200 0 100 0 100 Method=UIMysteryScroll
5 2 200 200 200 0 100 0 100 Method=UIPuzzle
6 2 200 200 200 0 100 0 100 Method=UIGashapon
7 2 200 200 200 0 100 0 100 Method=City
8 2 200 200 200 0 100 0 100 Method=UIWelfare
9 2 200 200 200 0 100 0 100 Method=UISociety
10 2 200 200 200 0 100 0 100 Method=UIMyRoles_Gem
11 2 200 200 200 0 100 0 100 Method=UIEnchanting
12 2 200 200 200 0 100 0 100 Method=UIMyRoles_Wash
");
    }
}
