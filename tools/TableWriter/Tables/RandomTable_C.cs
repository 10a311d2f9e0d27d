using System;
using System.Linq;

public static partial class Tables
{
    static void RandomTable_C()
    {
        // The battle's random stream (DamageCalculate.GetRandomValue): a value for every ushort index, which the
        // callers take modulo 5, 100 or 10000; drawn once with a fixed seed, so the file is the same on every run.
        Random random = new Random(20261213);
        Table("RandomTable_C", DataReader.ReadRandomDataArray, @"
            ID:u16 Value:u16", string.Join("\n", Enumerable.Range(0, 65536).Select(i => i + " " + random.Next(65536))));
    }
}
