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
            // Chapter 1's page: text 29006 on BG_9001, one label a character on the editor's grid
            // (MRecordEditor.OnClickBuildLabel), each with its shadow 7.5 down-right.
            RecordEditorData page = new RecordEditorData { SavePackName = "BG_9001_1", BackgroundTextrueName = "BG_9001", TextID = 29006 };
            for (int i = 0; i < 4; i++)
                page.LabelDataList.Add(new RecordEditorLabelData
                {
                    TextObjName = "Main_" + i, TextFontSize = 40, ShadowFontSize = 40, TextEffectStyle = (byte)UILabel.Effect.Outline,
                    TextColor = new float[] { 0, 0, 0, 1 }, TextEffectColor = new float[] { 1, 1, 1, 1 }, TextEffectDistance = new float[] { 2, 2 },
                    TextPosition = new float[] { -150 + 75 * i, 200, 0 }, ShadowColor = new float[] { 0.125f, 0.125f, 0.125f, 1 },
                    ShadowPosition = new float[] { 7.5f, -7.5f, 0 }
                });
            pages.Add(page);
            MemoryStream ms = new MemoryStream();
            new BinaryFormatter().Serialize(ms, pages);
            return ms.ToArray();
        });
    }
}
