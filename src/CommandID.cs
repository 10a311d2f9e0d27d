/// <summary>
/// Main kinds of protocol; the activities of kind 22 (the drinking game's Protocol_022_017).
/// </summary>
public enum CommandID : byte
{
	ACTIVITY = 22
}
