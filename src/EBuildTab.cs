public enum EBuildTab : byte
{
	Main,
	Sec,
	Build
}
