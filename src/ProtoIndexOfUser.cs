/// <summary>
/// User requests (main kind 2); logging off is 8, as Protocol_002_008.
/// </summary>
public enum ProtoIndexOfUser : byte
{
	LOGOFF = 8
}
