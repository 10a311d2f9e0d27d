public static partial class Tables
{
    static void LVData_C()
    {
        Table("LVData_C", StructReader.ReadLVDataArray, @"
            m_Level:u16 m_RequireExp:u32 m_KnightExp:u32 m_PhysicalMAX:u16 m_EnergyMAX:u16 m_FriendsMAX:u16
            m_NewFeatures:u32", @"
");
    }
}
