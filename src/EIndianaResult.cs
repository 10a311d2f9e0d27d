/// <summary>
/// A treasure hunt's result code (6-54, 6-59): 1 is success, as Protocol_006_054 and _059 read it.
/// </summary>
public enum EIndianaResult : byte
{
	Success = 1
}
