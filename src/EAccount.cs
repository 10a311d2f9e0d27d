/// <summary>
/// Login kinds of AccountData.kind; only UD, FB and Twitter get their own icon.
/// </summary>
public enum EAccount : byte
{
	Invalid,
	UD,
	FB,
	Twitter,
	General,
	TW,
	Server,
	Quick,
	Dev,
	Http,
	CBTCode,
	Test
}
