/// <summary>
/// Index into ActivityRedDot.m_AllKindDot: an activity tag less one.
/// </summary>
public enum EActivityRedDotType : byte
{
	Normal = (byte)EActivityTag.Normal - 1,
	Pvp = (byte)EActivityTag.PVP - 1,
	Interface = (byte)EActivityTag.Interface - 1
}
