/// <summary>
/// Using a skill: a role's skill is an attack; with no actor it is the player's scroll
/// (summoner) skill.
/// </summary>
public class RoleAction_UseSkill : RoleAction
{
	public static readonly RoleAction_UseSkill Inst = new RoleAction_UseSkill();

	public override EActionKind GetActionKind()
	{
		return m_Actor == null ? EActionKind.Summoner : EActionKind.Attack;
	}

	protected override void AddPacketData(Packet iPacket)
	{
		iPacket.Add(m_Actor == null ? 0u : m_Actor.roleId);
		iPacket.Add(m_Paras.SkillID);
		iPacket.Add(m_Paras.TargetRole == null ? 0u : m_Paras.TargetRole.roleId);
		iPacket.Add(Vector3Util.ToHEVector3(m_Paras.TargetPos));
	}
}
