public enum EItemLimitFlag
{
	Sale
}
