public enum EIndianaResult
{
	Success
}
