public enum EWorldMapMgrMsgType
{
	RequestOpenUI,
	DoneDisplayUI
}
