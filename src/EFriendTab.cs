/// <summary>
/// Byte enum of five friend tabs, numbered 0 through 4 explicitly.
/// </summary>
public enum EFriendTab : byte
{
	Friend = 0,
	Recommend = 1,
	Apply = 2,
	Black = 3,
    SearchResult = 4
}
