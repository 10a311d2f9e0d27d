public enum IndianaProID : byte
{
	ReFightReq
}
