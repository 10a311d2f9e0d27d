public enum EBtnCDType
{
	Ready,
	FriendExsit,
	Start,
	Running,
	StopPartical
}
