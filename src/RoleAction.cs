/// <summary>
/// A role's request to act (move, use a skill, call the friend, end a rush). AskToDo hands it to
/// the battle manager, which plays it in the local fight or, with a protocol, sends it to the
/// server.
/// </summary>
public abstract class RoleAction
{
	public RoleController m_Actor;
	public ActionParas m_Paras;
	public ProtocolIndex m_ProtocolIndex;

	public abstract EActionKind GetActionKind();

	/// <summary>
	/// Whether the action belongs to a fight, so is refused outside a fight scene.
	/// </summary>
	public virtual bool IsFightAction()
	{
		return true;
	}

	public void AskToDo(RoleController iActor, ref ActionParas iParas, ProtocolIndex iProtocolIndex)
	{
		m_Actor = iActor;
		m_Paras = iParas;
		m_ProtocolIndex = iProtocolIndex;
		BattleManager.Inst.InputRoleAction(this);
	}

	public void SendPacket()
	{
		Packet packet = new Packet();
		AddPacketData(packet);
		ClientSocket.Send(m_ProtocolIndex.Main, m_ProtocolIndex.Sub, packet, false, true);
	}

	protected virtual void AddPacketData(Packet iPacket)
	{
		if (m_Actor != null)
		{
			iPacket.Add(m_Actor.roleId);
		}
	}
}
