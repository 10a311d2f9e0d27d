public enum EFlagsIndex : ulong
{
	FLAGS_2411
}
