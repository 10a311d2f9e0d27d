/// <summary>
/// Tabs (kinds) of activities, from 1; ActivityRedDot counts each in m_AllKindDot[kind - 1] (6 slots).
/// </summary>
public enum EActivityTag : byte
{
	Normal = 1,
	PVP,
	Interface,
	Guild,
	War,
	Arena
}
