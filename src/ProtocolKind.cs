public enum ProtocolKind : byte
{
	Flag
}
