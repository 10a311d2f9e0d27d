public enum EActivityTag : byte
{
	PVP,
	Interface,
	Normal,
	Guild,
	War,
	Arena
}
