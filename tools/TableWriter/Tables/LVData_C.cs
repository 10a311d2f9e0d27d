public static partial class Tables
{
    static void LVData_C()
    {
        Table("LVData_C", StructReader.ReadLVDataArray, @"
            m_Level:u16 m_RequireExp:u32 m_KnightExp:u32 m_PhysicalMAX:u16 m_EnergyMAX:u16 m_FriendsMAX:u16
            m_NewFeatures:u32", @"
# m_Level m_RequireExp m_KnightExp m_PhysicalMAX m_EnergyMAX m_FriendsMAX m_NewFeatures
1 100 100 60 60 20 0
2 200 200 62 62 21 0
3 400 400 64 64 22 0
4 800 800 66 66 23 0
5 1600 1600 68 68 24 0
");
    }
}
