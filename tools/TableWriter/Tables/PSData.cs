using System.Collections.Generic;
using System.IO;

public static partial class Tables
{
    // Effect.LoadPSData reads it with BinaryDataAssetDict: a count, then each ParticleSysData as its
    // own Serialize writes it. No effect has its pixel figures yet.
    static void PSDataTable()
    {
        Raw("PSData", () =>
        {
            List<ParticleSysData> rows = new List<ParticleSysData>();
            MemoryStream ms = new MemoryStream();
            BinaryWriter bw = new BinaryWriter(ms);
            bw.Write(rows.Count);
            foreach (ParticleSysData p in rows) p.Serialize(bw);
            return ms.ToArray();
        });
    }
}
