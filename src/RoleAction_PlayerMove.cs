/// <summary>
/// The player's own move, reported from the joystick; allowed in town as well.
/// </summary>
public class RoleAction_PlayerMove : RoleAction
{
	public static readonly RoleAction_PlayerMove Inst = new RoleAction_PlayerMove();

	public override EActionKind GetActionKind()
	{
		return EActionKind.Move;
	}

	public override bool IsFightAction()
	{
		return false;
	}

	protected override void AddPacketData(Packet iPacket)
	{
		base.AddPacketData(iPacket);
		iPacket.Add(Vector3Util.ToHEVector3(m_Paras.TargetPos));
	}
}
