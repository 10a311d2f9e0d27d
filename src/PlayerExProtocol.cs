/// <summary>
/// Role requests (main kind 2) that no reply answers. Found by name: the file hash is 14, a free
/// sub beside the account checks 11 to 13.
/// </summary>
public enum PlayerExProtocol : byte
{
	EPEP_ClinetVersionMD5 = 14
}
