public static partial class Tables
{
    static void NpcGrowData_C()
    {
        Table("NpcGrowData_C", DataReader.ReadNpcGrowDataArray, @"
            ID:u16 Level:u8 Rank:u8 Weapon:u8 WeaponColor:u8 OriBaseAttributes:5*u8 BaseAttributes:5*u16
            Health:u32 ExternalAttack:u32 InternalAttack:u32 HitRate:u16 DodgeRate:u16 Defense:u16
            CriticalRate:u16 CriticalMultiple:u16 AntiCriticalRate:u16 DamageReduction:u16 BlockRate:u16
            NormalAttackSpeed:u8 ExtraDamage:u16 ExtraDamageRedu:u16", @"
");
    }
}
