/// <summary>
/// The move of a role the player does not steer, in a fight.
/// </summary>
public class RoleAction_OtherMove : RoleAction
{
	public static readonly RoleAction_OtherMove Inst = new RoleAction_OtherMove();

	public override EActionKind GetActionKind()
	{
		return EActionKind.Move;
	}

	protected override void AddPacketData(Packet iPacket)
	{
		base.AddPacketData(iPacket);
		iPacket.Add(Vector3Util.ToHEVector3(m_Paras.TargetPos));
	}
}
