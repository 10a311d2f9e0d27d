public enum ERoleBasic : byte
{
	Platform
}
