/*
 * Deserializes a List<T> with BinaryFormatter, either from a file on disk or from the raw bytes of
 * a Unity TextAsset. Both overloads cast the deserialized root object straight to List<T>, so the
 * stored data must have been serialized as that exact list type.
 */
using System.IO;
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;

// 讀寫小部分
public static class BinaryAPI
{
    /// <summary>
    /// 二進位檔轉換成指定的List<T>
    /// </summary>
    /// <param name="iLoadPath">載入Binary全路徑</param>
    /// <typeparam name="T">資料格式</typeparam>
    /// <returns>資料List</returns>
    public static List<T> Binary2Data<T>(string iLoadPath)
    {
        List<T> tmpData = null;
        // The extension is appended here, so callers pass the path without ".bytes". A missing
        // file yields null rather than an exception.
        if (File.Exists(iLoadPath + ".bytes"))
        {
            using (Stream tmpStream = File.Open(iLoadPath + ".bytes", FileMode.Open))
            {
                BinaryFormatter tmpBinFormatter = new BinaryFormatter();
                tmpData = (List<T>)tmpBinFormatter.Deserialize(tmpStream);
            }
        }
        return tmpData;
    }

    /// <summary>
    /// 二進位檔轉換成指定的List<T>
    /// </summary>
    /// <param name="iTextAssets">文字檔載入</param>
    /// <typeparam name="T">資料格式</typeparam>
    /// <returns>資料List</returns>
    public static List<T> Binary2Data<T>(TextAsset iTextAssets)
    {
        List<T> tmpData = null;

        Stream tmpStream = new MemoryStream(iTextAssets.bytes);
        BinaryFormatter tmpBinFormatter = new BinaryFormatter();
        tmpData = (List<T>)tmpBinFormatter.Deserialize(tmpStream);

        return tmpData;
    }
}
