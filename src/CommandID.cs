public enum CommandID : byte
{
	ACTIVITY
}
