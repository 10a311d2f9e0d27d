/// <summary>
/// Main kinds of protocol: the user (Protocol_002_*) and the stage (Protocol_010_*).
/// </summary>
public enum KindOfClient : byte
{
	USER = 2,
	STAGE = 10
}
