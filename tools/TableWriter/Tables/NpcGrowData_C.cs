public static partial class Tables
{
    static void NpcGrowData_C()
    {
        // An ID repeats once per Level: 101 has levels 1 to 3, 102 has levels 2 to 4, and 103 has
        // a single level-1 row. Each row gives ID, Level, Rank, Weapon and WeaponColor by
        // position, with Rank and Weapon as names. Only the needed combat values follow by name;
        // for 101, Health rises 150, 350, 450 across its levels. No row sets OriBaseAttributes,
        // BaseAttributes, ExtraDamage or ExtraDamageRedu. Row 103, which every town NPC grows
        // from, sets Health alone.
        Table("NpcGrowData_C", DataReader.ReadNpcGrowDataArray, @"
            ID:u16 Level:u8 Rank:u8 Weapon:u8 WeaponColor:u8 OriBaseAttributes:5*u8 BaseAttributes:5*u16
            Health:u32 ExternalAttack:u32 InternalAttack:u32 HitRate:u16 DodgeRate:u16 Defense:u16
            CriticalRate:u16 CriticalMultiple:u16 AntiCriticalRate:u16 DamageReduction:u16 BlockRate:u16
            NormalAttackSpeed:u8 ExtraDamage:u16 ExtraDamageRedu:u16", @"
# ID Level Rank Weapon WeaponColor OriBaseAttributes(5) BaseAttributes(5) Health ExternalAttack InternalAttack HitRate DodgeRate Defense CriticalRate CriticalMultiple AntiCriticalRate DamageReduction BlockRate NormalAttackSpeed
# (the rates in percent: BattleAttribute keeps them times 100; each attack is at least 10, FightFormula.AttributeLimit)
101 1 Normal Sword 1 Health=150 ExternalAttack=10 HitRate=80 DodgeRate=5 Defense=10 CriticalRate=5 CriticalMultiple=150 NormalAttackSpeed=10
101 2 Normal Sword 1 Health=350 ExternalAttack=10 HitRate=80 DodgeRate=5 Defense=15 CriticalRate=5 CriticalMultiple=150 NormalAttackSpeed=10
101 3 Normal Sword 1 Health=450 ExternalAttack=20 HitRate=80 DodgeRate=5 Defense=20 CriticalRate=5 CriticalMultiple=150 NormalAttackSpeed=10
102 2 Good HeavyWeapon 2 Health=600 ExternalAttack=20 InternalAttack=10 HitRate=80 DodgeRate=5 Defense=20 CriticalRate=8 CriticalMultiple=150 NormalAttackSpeed=8
102 3 Good HeavyWeapon 2 Health=900 ExternalAttack=40 InternalAttack=15 HitRate=80 DodgeRate=5 Defense=25 CriticalRate=8 CriticalMultiple=150 NormalAttackSpeed=8
102 4 Good HeavyWeapon 2 Health=3000 ExternalAttack=60 InternalAttack=20 HitRate=90 DodgeRate=5 Defense=40 CriticalRate=10 CriticalMultiple=150 NormalAttackSpeed=8
103 1 Normal None 1 Health=100
");
    }
}
