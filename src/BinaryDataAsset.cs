using System.IO;

/// <summary>
/// A record of a binary table, keyed by id, that writes and reads itself.
/// </summary>
public abstract class BinaryDataAsset<K>
{
	public K id;

	public abstract void Serialize(BinaryWriter bn);

	public abstract void DeSerialize(BinaryReader bn);
}
