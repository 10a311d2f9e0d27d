/// <summary>
/// Byte-sized server marks, valued in order: Recommend 0, Hot 1, New 2.
/// </summary>
public enum GameServerFlag : byte
{
	Recommend,
	Hot,
	New
}
