/*
 * Holds per-effect cost and pixel statistics and writes or reads them as one binary record keyed
 * by a ushort id.
 */
using UnityEngine;
using System.IO;

public class ParticleSysData : BinaryDataAsset<ushort>
{
    //用來顯示需求耗能值
    public int cost;
    //圖檔張數
    public int frameCount;
    //各帧需求像素值
    public int[] pixels;
    //平均需求像素
    public int avgPixel;
    //最大需求像素
    public int maxPixel;
    //最大粒子產生量
    public int maxParticle;
    //圖檔的中心點座標
    public Vector3 center;
    //圖檔半徑
    public float radius;
    public override void Serialize(BinaryWriter bn)
    {
        bn.Write(id);
        bn.Write(cost);
        bn.Write(frameCount);
        // Writes frameCount pixel entries, so pixels must hold at least that many.
        for (int i = 0; i < frameCount; ++i)
        {
            bn.Write(pixels[i]);
        }
        bn.Write(avgPixel);
        bn.Write(maxPixel);
        bn.Write(maxParticle);

        bn.Write(center.x);
        bn.Write(center.y);
        bn.Write(center.z);
        bn.Write(radius);
    }

    /// <summary>
    /// Must mirror Serialize exactly: ushort id, int32 cost, frameCount and that many pixels, three
    /// int32 stats, then the center x, y, z and radius as singles.
    /// </summary>
    public override void DeSerialize(BinaryReader bn)
    {
        id = bn.ReadUInt16();
        cost = bn.ReadInt32();
        frameCount = bn.ReadInt32();
        // The array is sized from the stored count.
        pixels = new int[frameCount];
        for (int i = 0; i < frameCount; ++i)
        {
            pixels[i] = bn.ReadInt32();
        }
        avgPixel = bn.ReadInt32();
        maxPixel = bn.ReadInt32();
        maxParticle = bn.ReadInt32();

        center.x = bn.ReadSingle();
        center.y = bn.ReadSingle();
        center.z = bn.ReadSingle();
        radius = bn.ReadSingle();
    }
}
