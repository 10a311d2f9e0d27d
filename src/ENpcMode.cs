/// <summary>
/// NPC状态
/// </summary>
public enum ENpcMode : byte
{
	//非攻击NPC
	NoAttack = 0,
	//被动攻击NPC
	PassiveAttack = 1,
	//主动攻击NPC
	ActiveAttack = 2,
    /// <summary>
    /// 不进行仇恨，不去追赶目标
    /// </summary>
    NoRevenge = 3,
    /// <summary>
    /// 不能选中和寻路到达
    /// </summary>
    NoClick
}
