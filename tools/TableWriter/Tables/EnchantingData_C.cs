using System.Linq;

public static partial class Tables
{
    // The count in front is that of the lines; the reader makes a record of each ten (levels of one Id),
    // so rows come ten at a time, each with its Id, and are read back as the ten levels of their record.
    class EnchantingRow
    {
        public byte Id;
        public byte LV;
        public ushort[] Effect;
        public ushort Exp;
    }

    static void EnchantingData_C()
    {
        Table("EnchantingData_C", b => DataReader.ReadEnchantingDataArray(b).SelectMany(d => d.Groups.Select(g =>
            new EnchantingRow { Id = d.Id, LV = g.LV, Effect = g.Effect, Exp = g.Exp })).ToArray(), @"
            Id:u8 LV:u8 Effect:4*u16 Exp:u16", @"
# Id LV Effect (kind value kind value) Exp: the Fine Sword's enchanting (ItemData enchantValueID 1), attack per level
1 1 1 20 0 0 100
1 2 1 40 0 0 200
1 3 1 60 0 0 300
1 4 1 80 2 50 400
1 5 1 100 2 100 500
1 6 1 120 2 150 600
1 7 1 140 2 200 700
1 8 1 160 2 250 800
1 9 1 180 2 300 900
1 10 1 200 2 400 1000
");
    }
}
