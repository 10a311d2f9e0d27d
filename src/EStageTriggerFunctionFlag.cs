public enum EStageTriggerFunctionFlag
{
	defaultEnable,
	startPlay,
	endChange,
	endPlay,
	onRole,
	outRole,
	outSwitch,
	changePhase,
	enterEvent,
	isObstacle,
	ignorePhase,
	exitEvent,
	repeatTrigger
}
