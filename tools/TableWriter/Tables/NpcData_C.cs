public static partial class Tables
{
    /// <summary>
    /// Declares the NPC table with its enemy, lobby and role-creation rows. ScreenModels and
    /// PinjiuRows add further NpcData_C rows through Rows.
    /// </summary>
    static void NpcData_C()
    {
        // Each row gives Id through Weapon by position, with AnimatorIndex and Weapon written as
        // names although both are u8. Named fields follow; ActiveSkills.1, for example, fills the
        // second of five skill slots. grow names an NpcGrowData_C ID: enemies 101 and 102 have
        // their own level rows, while every town and role-creation NPC uses 103. The enemies take
        // AIID 2. The twelve lobby NPCs, 103 to 114, take AIID 1 to 12, one each. 5012 and 5013
        // set no AIID, chaseDistance or skills. Name ids 12001-12004 and 12200-12209 reappear in
        // NpcStageData_C.
        Table("NpcData_C", DataReader.ReadNpcDataArray, @"
            Id:u16 name:u32 available:bool ModelName:str MaterialName:str AnimatorIndex:u8 Weapon:u8 icon:u16
            scale:u16 radius:u16 height:u16 approach:u8 approachParticle:u16 chaseDistance:u16 AIID:u16
            AIIntervalTime:u16 MoveIntervalTime:u16 moveSpeed:u16 NormalSkill:u16 ActiveSkills:5*u16
            PassiveSkills:2*u16 SkillMultiple:u16 grow:u16 ResistFlag:u16 ResistRate:u8 ImmuneFlag:u16
            ImmuneRate:u8 Score:u16", @"
# Id name available ModelName MaterialName AnimatorIndex Weapon icon scale radius height ...
101 12001 true M_NPC_101 T_NPC_101 Man Sword icon=101 scale=100 radius=50 height=180 chaseDistance=1000 AIID=2 AIIntervalTime=1000 MoveIntervalTime=1000 moveSpeed=300 NormalSkill=1 ActiveSkills.0=1004 grow=101 Score=10
102 12002 true M_NPC_102 T_NPC_102 Big HeavyWeapon icon=102 scale=120 radius=60 height=200 chaseDistance=1000 AIID=2 AIIntervalTime=1000 MoveIntervalTime=1000 moveSpeed=280 NormalSkill=7 ActiveSkills.0=1004 ActiveSkills.1=1002 grow=102 Score=30
# the two models that role creation shows (UICreateRole: 5012 a man, 5013 a woman)
5012 12005 true M_NPC_5012 T_NPC_5012 Man Sword icon=5012 scale=100 radius=50 height=180 grow=103
5013 12006 true M_NPC_5013 T_NPC_5013 Woman Sword icon=5013 scale=100 radius=45 height=165 grow=103
# a town NPC's AIID names its UINpcData row (the screen it opens), not an AI
103 12003 true M_NPC_103 T_NPC_103 Man None icon=103 scale=100 radius=50 height=180 AIID=1 grow=103
104 12004 true M_NPC_104 T_NPC_104 Man None icon=104 scale=100 radius=50 height=180 AIID=2 grow=103
# the lobby's other ten (a lobby places twelve, Stage.m_NPCMax), one screen each
105 12200 true M_NPC_105 T_NPC_105 Man None icon=105 scale=100 radius=50 height=180 AIID=3 grow=103
106 12201 true M_NPC_106 T_NPC_106 Man None icon=106 scale=100 radius=50 height=180 AIID=4 grow=103
107 12202 true M_NPC_107 T_NPC_107 Man None icon=107 scale=100 radius=50 height=180 AIID=5 grow=103
108 12203 true M_NPC_108 T_NPC_108 Man None icon=108 scale=100 radius=50 height=180 AIID=6 grow=103
109 12204 true M_NPC_109 T_NPC_109 Man None icon=109 scale=100 radius=50 height=180 AIID=7 grow=103
110 12205 true M_NPC_110 T_NPC_110 Man None icon=110 scale=100 radius=50 height=180 AIID=8 grow=103
111 12206 true M_NPC_111 T_NPC_111 Man None icon=111 scale=100 radius=50 height=180 AIID=9 grow=103
112 12207 true M_NPC_112 T_NPC_112 Man None icon=112 scale=100 radius=50 height=180 AIID=10 grow=103
113 12208 true M_NPC_113 T_NPC_113 Man None icon=113 scale=100 radius=50 height=180 AIID=11 grow=103
114 12209 true M_NPC_114 T_NPC_114 Man None icon=114 scale=100 radius=50 height=180 AIID=12 grow=103
");
    }
}
