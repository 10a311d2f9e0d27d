public enum EPhaseState
{
	None,
	Loading,
	DelayEnd,
	PlayAnimation,
	Ready,
	Running,
	NotReady
}
