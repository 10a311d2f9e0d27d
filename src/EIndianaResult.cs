public enum EIndianaResult : byte
{
	Success
}
