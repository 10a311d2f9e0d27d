public enum EPackageFuncResult : byte
{
	SUCCEED
}
