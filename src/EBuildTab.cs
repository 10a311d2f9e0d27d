/// <summary>
/// Tabs of guild buildings, as ServerBuildData.m_Tab 1 to 3.
/// </summary>
public enum EBuildTab : byte
{
	Main = 1,
	Sec,
	Build
}
