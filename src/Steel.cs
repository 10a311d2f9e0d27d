public enum Steel : byte
{
	Switch
}
