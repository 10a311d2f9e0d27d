public static partial class Tables
{
    static void NpcGrowData_C()
    {
        Table("NpcGrowData_C", DataReader.ReadNpcGrowDataArray, @"
            ID:u16 Level:u8 Rank:u8 Weapon:u8 WeaponColor:u8 OriBaseAttributes:5*u8 BaseAttributes:5*u16
            Health:u32 ExternalAttack:u32 InternalAttack:u32 HitRate:u16 DodgeRate:u16 Defense:u16
            CriticalRate:u16 CriticalMultiple:u16 AntiCriticalRate:u16 DamageReduction:u16 BlockRate:u16
            NormalAttackSpeed:u8 ExtraDamage:u16 ExtraDamageRedu:u16", @"
# ID Level Rank Weapon WeaponColor OriBaseAttributes(5) BaseAttributes(5) Health ExternalAttack InternalAttack HitRate DodgeRate Defense CriticalRate CriticalMultiple AntiCriticalRate DamageReduction BlockRate NormalAttackSpeed
101 1 Normal Sword 1 Health=300 ExternalAttack=30 InternalAttack=10 HitRate=900 DodgeRate=50 Defense=10 CriticalRate=50 CriticalMultiple=150 NormalAttackSpeed=10
101 2 Normal Sword 1 Health=400 ExternalAttack=40 InternalAttack=15 HitRate=900 DodgeRate=50 Defense=15 CriticalRate=50 CriticalMultiple=150 NormalAttackSpeed=10
101 3 Normal Sword 1 Health=500 ExternalAttack=50 InternalAttack=20 HitRate=900 DodgeRate=50 Defense=20 CriticalRate=50 CriticalMultiple=150 NormalAttackSpeed=10
102 1 Good HeavyWeapon 2 Health=1200 ExternalAttack=60 InternalAttack=20 HitRate=900 DodgeRate=50 Defense=30 CriticalRate=80 CriticalMultiple=150 NormalAttackSpeed=8
102 2 Good HeavyWeapon 2 Health=1600 ExternalAttack=80 InternalAttack=25 HitRate=900 DodgeRate=50 Defense=40 CriticalRate=80 CriticalMultiple=150 NormalAttackSpeed=8
102 3 Good HeavyWeapon 2 Health=2000 ExternalAttack=100 InternalAttack=30 HitRate=900 DodgeRate=50 Defense=50 CriticalRate=80 CriticalMultiple=150 NormalAttackSpeed=8
103 1 Normal None 1 Health=100
");
    }
}
