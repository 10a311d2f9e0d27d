/// <summary>
/// Chat emoji row (EmojiData_C).
/// </summary>
public struct EmojiData
{
	public ushort Id;
	public string name;
}
