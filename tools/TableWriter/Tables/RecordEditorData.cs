using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

public static partial class Tables
{
    // UIRecord reads it with BinaryAPI.Binary2Data: a BinaryFormatter list of RecordEditorData pages.
    static void RecordEditorDataTable()
    {
        Raw("RecordEditorData", () =>
        {
            List<RecordEditorData> pages = new List<RecordEditorData>();
            MemoryStream ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, pages);
            return ms.ToArray();
        });
    }
}
