public enum ERankManager : byte
{
	C2G_GET_RANK_LIST
}
