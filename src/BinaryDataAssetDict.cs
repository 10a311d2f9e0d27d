using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// The records of a binary table by id. The table is a little-endian Int32 count followed by that
/// many records, as every table loader reads them.
/// </summary>
public class BinaryDataAssetDict<K, V> : Dictionary<K, V> where V : BinaryDataAsset<K>, new()
{
	public static BinaryDataAssetDict<K, V> CreateFromTextAsset(TextAsset asset)
	{
		BinaryDataAssetDict<K, V> dict = new BinaryDataAssetDict<K, V>();
		using (MemoryStream ms = new MemoryStream(asset.bytes))
		{
			using (BinaryReader br = new BinaryReader(ms))
			{
				int number = br.ReadInt32();
				for (int i = 0; i < number; i++)
				{
					V data = new V();
					data.DeSerialize(br);
					dict[data.id] = data;
				}
				if (br.BaseStream.Position != br.BaseStream.Length)
				{
					throw new System.Exception("read " + typeof(V).Name + " error");
				}
			}
		}
		return dict;
	}
}
