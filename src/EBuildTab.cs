public enum EBuildTab
{
	Main,
	Sec,
	Build
}
