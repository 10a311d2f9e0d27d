/// <summary>
/// Slots of a stage reward's totals and step-up labels (UIStageAward: [0] goes to the role, [1] to
/// the warriors).
/// </summary>
public enum RewardStepUpLabel
{
	RoleExper = 0,
	WarrExper = 1,
	Money = 2
}
