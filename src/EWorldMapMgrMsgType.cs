/// <summary>
/// Byte enum of two world map message types, 0 and 1.
/// </summary>
public enum EWorldMapMgrMsgType : byte
{
	RequestOpenUI,
	DoneDisplayUI
}
