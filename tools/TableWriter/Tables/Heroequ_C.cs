public static partial class Tables
{
    static void Heroequ_C()
    {
        // Eighteen u16 useItemID slots; Equipment.cs's rows fill the first six.
        Table("Heroequ_C", DataReader.ReadHeroEquipDataArray, @"
            ID:u16 heroID:u8 heroRare:u8 useItemID:18*u16", @"
");
    }
}
