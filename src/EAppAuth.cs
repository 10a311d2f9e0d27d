public enum EAppAuth : byte
{
	Login
}
