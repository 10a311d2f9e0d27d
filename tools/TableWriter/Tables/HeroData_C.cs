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
1 11001 true M_HERO_001 T_HERO_001 M_HERO_001 T_HERO_001 AnimatorIndex=Man Weapon=Sword Radius=50 Height=180 Sect=1 Feature=Attack LowestRank=Normal Attributes.0.0=40 Attributes.0.1=30 Attributes.0.2=45 Attributes.0.3=30 Attributes.0.4=20 Attributes.1.0=55 Attributes.1.1=40 Attributes.1.2=60 Attributes.1.3=40 Attributes.1.4=28 Attributes.2.0=70 Attributes.2.1=52 Attributes.2.2=78 Attributes.2.3=52 Attributes.2.4=36 Attributes.3.0=90 Attributes.3.1=66 Attributes.3.2=100 Attributes.3.3=66 Attributes.3.4=46 SpecialSkillID=1003 SkillIDs.0=1001 SkillIDs.1=1002 SkillIDs.2=1004 SkillIDs.3=1001 SkillIDs.4=1002 SkillIDs.5=1004 AIID=1 IconIndex=1 ExplainStrIndex=11101 Relations.0.DescriptionStrIndex=11201 Relations.0.HeroIDs.0=1 Relations.0.HeroIDs.1=2
2 11002 true M_HERO_002 T_HERO_002 M_HERO_002 T_HERO_002 AnimatorIndex=Man Weapon=PoleWeapon Radius=50 Height=180 Sect=2 Feature=Defend LowestRank=Normal Attributes.0.0=40 Attributes.0.1=30 Attributes.0.2=45 Attributes.0.3=30 Attributes.0.4=20 Attributes.1.0=55 Attributes.1.1=40 Attributes.1.2=60 Attributes.1.3=40 Attributes.1.4=28 Attributes.2.0=70 Attributes.2.1=52 Attributes.2.2=78 Attributes.2.3=52 Attributes.2.4=36 Attributes.3.0=90 Attributes.3.1=66 Attributes.3.2=100 Attributes.3.3=66 Attributes.3.4=46 SpecialSkillID=1003 SkillIDs.0=1001 SkillIDs.1=1002 SkillIDs.2=1004 SkillIDs.3=1001 SkillIDs.4=1002 SkillIDs.5=1004 AIID=1 IconIndex=2 ExplainStrIndex=11102
3 11003 true M_HERO_003 T_HERO_003 M_HERO_003 T_HERO_003 AnimatorIndex=Woman Weapon=Sword Radius=45 Height=165 Gender=1 Sect=3 Feature=Support LowestRank=Normal Attributes.0.0=40 Attributes.0.1=30 Attributes.0.2=45 Attributes.0.3=30 Attributes.0.4=20 Attributes.1.0=55 Attributes.1.1=40 Attributes.1.2=60 Attributes.1.3=40 Attributes.1.4=28 Attributes.2.0=70 Attributes.2.1=52 Attributes.2.2=78 Attributes.2.3=52 Attributes.2.4=36 Attributes.3.0=90 Attributes.3.1=66 Attributes.3.2=100 Attributes.3.3=66 Attributes.3.4=46 SpecialSkillID=1003 SkillIDs.0=1001 SkillIDs.1=1002 SkillIDs.2=1004 SkillIDs.3=1001 SkillIDs.4=1002 SkillIDs.5=1004 AIID=1 IconIndex=3 ExplainStrIndex=11103
");
    }
}
