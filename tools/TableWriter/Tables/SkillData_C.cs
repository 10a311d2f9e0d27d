public static partial class Tables
{
    /// <summary>
    /// Registers the skill table with its field layout and the four hero skills 1001 to 1004;
    /// StageRows adds the normal attacks 1 to 12 to the same table through Rows.
    /// </summary>
    static void SkillData_C()
    {
        // The schema lists name:type fields in write order, where {..} groups fields and N*
        // repeats a group, so statusAdds holds three (role kind, status id) pairs. A row gives its
        // first fields by position, here Id, name, ActiveType and DamageType. Any later field is
        // written as name=value, with dots into groups and indexes. For example,
        // UpgradeCond.CostMoneyFormula=286 sets the nested money formula, and
        // statusAdds.0.statusID=1 puts status 1 of StatusData_C on the enemy for skill 1002. Only
        // 1004 sets UpgradeCond.CostItemID, the book 46101.
        Table("SkillData_C", DataReader.ReadSkillDataArray, @"
            Id:u16 name:u32 ActiveType:u8 DamageType:u8 kind:u8 attackKind:u8 TriggerCond:u8 TargetKind:u8
            UseKind:u8 TargetRoleKind:u8 targetLimit:u8 targetCondition:u8 EffectKind:u8 picture:u16 icon:u16
            OpenRank:u8 UpgradeCond:{Level:u8 PreSkillID:u16 CostSkillPoint:u8 CostItemID:u16
            CostItemNumFormula:u16 CostMoneyFormula:u16} calculateRadius:bool ScopeKind:u8 ScopePara1Formula:u16
            ScopePara2Formula:u16 minDistance:u16 MaxDistanceFormula:u16 spellTime:u16 SpellingMove:u8
            GuideIntervalTime:u16 DurationFormula:u16 CoolDownFormula:u16 HitRate:u16 CostHPFormula:u16
            IngoreBits:u8 MustCriticalBits:u8 TriggerRateFormula:u16 statusAdds:3*{targetRoleKind:u8
            statusID:u16} attributeAdd:3*{kind:u8 value:u16} VampireRateFormula:u16 DamageFormula:u16
            description:u32 DescriptionParas:4*u8 animationAccelerate:u16 animationMove:bool
            CanInterruptSkill:bool roleSoundId:u16 soundDelay:u8 cameraEffect:u8 FlySpeed:u16 flyMode:u8
            flyThrough:bool SkillMultiple:u8 MoveKind:u8 ChargeAttackMode:u8 ChargePosition:u8 NextSkillID:u16
            ActionDataID:u16", @"
# Id name ActiveType ... (formulas in FormulaData; action in ActionData; statuses in StatusData); 1004, each hero's seventh
# skill, learned from the treasure maps' book 46101 (formula 285's count)
1001 13001 Active External attackKind=Active TargetKind=Role UpgradeCond.CostMoneyFormula=286 MaxDistanceFormula=3 CoolDownFormula=2 DurationFormula=0 HitRate=1000 DamageFormula=1 description=13101 animationAccelerate=1000 SkillMultiple=100 ActionDataID=1001
1002 13002 Active External attackKind=Active TargetKind=Role UpgradeCond.CostMoneyFormula=286 MaxDistanceFormula=3 CoolDownFormula=2 HitRate=1000 statusAdds.0.targetRoleKind=Enemy statusAdds.0.statusID=1 DamageFormula=1 description=13102 animationAccelerate=1000 SkillMultiple=100 ActionDataID=1002
1003 13003 Active External attackKind=Active TargetKind=Role UpgradeCond.CostMoneyFormula=286 MaxDistanceFormula=3 CoolDownFormula=2 HitRate=1000 DamageFormula=1 description=13103 animationAccelerate=1000 SkillMultiple=100 ActionDataID=1003
1004 13004 Active External attackKind=Active TargetKind=Role UpgradeCond.CostItemID=46101 UpgradeCond.CostMoneyFormula=286 MaxDistanceFormula=3 CoolDownFormula=2 HitRate=1000 DamageFormula=1 description=13104 animationAccelerate=1000 SkillMultiple=100 ActionDataID=1004
");
    }
}
