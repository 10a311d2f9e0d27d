public enum ProtoIndexOfUser : byte
{
	LOGOFF
}
