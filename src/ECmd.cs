public enum ECmd : byte
{
	Friend
}
