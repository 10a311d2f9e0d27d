using System.Linq;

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
6 3200 3200 70 70 25 0
7 6400 6400 72 72 26 0
8 12800 12800 74 74 27 0
9 25600 25600 76 76 28 0
10 51200 51200 78 78 30 0
");
        // Levels 21-100, as 11-20 (Guild.cs) go on: 20,000 experience more a level, stamina and energy 2 and friends 1 more
        // every second level. 100 is as far as a role goes: a hero's level is held under its role's (MTeamHero), a piece's
        // strengthening under its hero's (MEquipment.SendStrengthen) and at 100 (MStrengthen, intensify's 101 values); the
        // growth fund pays up to level 95 (Welfare_Surprise.m_LevelLimit).
        Rows("LVData_C", string.Join("\n", Enumerable.Range(21, 80).Select(l => l + " " + (120000 + (l - 12) * 20000) + " "
            + (120000 + (l - 12) * 20000) + " " + (80 + (l - 11) / 2 * 2) + " " + (80 + (l - 11) / 2 * 2) + " " + (30 + (l - 11) / 2) + " 0")));
    }
}
