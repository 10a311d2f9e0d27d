public static partial class Tables
{
    static void HeroData_C()
    {
        Table("HeroData_C", DataReader.ReadHeroDataArray, @"
            ID:u8 NameStrIndex:u32 IsOpen:bool ModelName:str MaterialName:str GodUpModelName:str
            GodUpMaterialName:str AnimatorIndex:u8 Weapon:u8 Radius:u16 Height:u16 DamageType:u8 Gender:u8
            Sect:u8 Feature:u8 LowestRank:u8 Attributes:5*5*u8 SpecialSkillID:u16 SkillIDs:6*u16 AIID:u16
            CaptainEffect:7*{kind:u8 value:u16} IconIndex:u16 ExplainStrIndex:u32
            Relations:2*{DescriptionStrIndex:u32 HeroIDs:3*u8 AttrEffects:2*{kind:u8 value:u16}} Voice:2*u8", @"
# ID NameStrIndex IsOpen ModelName MaterialName GodUpModelName GodUpMaterialName ...
1 11001 true M_HERO_001 T_HERO_001 M_HERO_001 T_HERO_001 AnimatorIndex=Man Weapon=Sword Radius=50 Height=180 Feature=Attack LowestRank=Normal SpecialSkillID=1003 SkillIDs.0=1001 SkillIDs.1=1002 AIID=1 IconIndex=1 ExplainStrIndex=11101
2 11002 true M_HERO_002 T_HERO_002 M_HERO_002 T_HERO_002 AnimatorIndex=Man Weapon=PoleWeapon Radius=50 Height=180 Feature=Defend LowestRank=Normal SpecialSkillID=1003 SkillIDs.0=1001 SkillIDs.1=1002 AIID=1 IconIndex=2 ExplainStrIndex=11102
3 11003 true M_HERO_003 T_HERO_003 M_HERO_003 T_HERO_003 AnimatorIndex=Woman Weapon=Sword Radius=45 Height=165 Gender=1 Feature=Support LowestRank=Normal SpecialSkillID=1003 SkillIDs.0=1001 SkillIDs.1=1002 AIID=1 IconIndex=3 ExplainStrIndex=11103
");
    }
}
