/*
 * Serializable layout data for a record page: a background, an optional seal, and text labels that
 * each have a main text and a shadow.
 */
using UnityEngine;

[System.Serializable]
public class RecordEditorData
{
    public string SavePackName;
    public string BackgroundTextrueName;
    public uint TextID;

    public bool IsSealExist;
    public string SealName;
    public int[] SealSize = new int[2];
    public float[] SealPosition = new float[3];
    public System.Collections.Generic.List<RecordEditorLabelData> LabelDataList = new System.Collections.Generic.List<RecordEditorLabelData>();
}
[System.Serializable]
public class RecordEditorLabelData
{
    //建立label的內容 比較複雜
    public string TextObjName;
    public int TextFontSize;
    public byte TextEffectStyle;
    public int ShadowFontSize;
    public byte ShadowEffectStyle;

    /// <summary>
    /// The fixed array lengths are the number of components each value needs: four for colors,
    /// three for positions and two for effect distances.
    /// </summary>
    public float[] TextColor = new float[4];
    public float[] TextEffectColor = new float[4];
    public float[] TextEffectDistance = new float[2];
    public float[] TextPosition = new float[3];

    public float[] ShadowColor = new float[4];
    public float[] ShadowEffectColor = new float[4];
    public float[] ShadowEffectDistance = new float[2];
    public float[] ShadowPosition = new float[3];
}
