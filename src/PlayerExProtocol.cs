public enum PlayerExProtocol : byte
{
	EPEP_ClinetVersionMD5
}
