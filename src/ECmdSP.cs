public enum ECmdSP : byte
{
	ECMD_SP_ACTIVITY
}
