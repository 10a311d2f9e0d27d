/// <summary>
/// Byte enum naming only success as 1; 0 has no name.
/// </summary>
public enum EPackageFuncResult : byte
{
	SUCCEED = 1
}
