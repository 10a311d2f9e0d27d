/// <summary>
/// A protocol's main and sub kind, the two bytes that head every command. None (0, 0) marks an
/// action that is played locally and not sent. The role actions use the kinds of the server's
/// own messages for the same thing: a move is 4-2, a skill 4-6, the end of a rush the instant move
/// 4-102, and leaving a stage 10-14.
/// </summary>
public struct ProtocolIndex
{
	/// <summary> Sub kind of the rookie guide's lesson flag change, as its echo Protocol_002_003. </summary>
	public const byte FlagChange = 3;

	public static readonly ProtocolIndex None = new ProtocolIndex(0, 0);
	public static readonly ProtocolIndex PlayerMove = new ProtocolIndex(4, 2);
	public static readonly ProtocolIndex WarriorMove = new ProtocolIndex(4, 2);
	public static readonly ProtocolIndex UseSkill = new ProtocolIndex(4, 6);
	public static readonly ProtocolIndex RushFinish = new ProtocolIndex(4, 102);
	public static readonly ProtocolIndex CallFriend = None;
	public static readonly ProtocolIndex LeaveTown = new ProtocolIndex(10, 14);

	public byte Main;
	public byte Sub;

	public ProtocolIndex(byte iMain, byte iSub)
	{
		Main = iMain;
		Sub = iSub;
	}

	public static bool operator ==(ProtocolIndex a, ProtocolIndex b)
	{
		return a.Main == b.Main && a.Sub == b.Sub;
	}

	public static bool operator !=(ProtocolIndex a, ProtocolIndex b)
	{
		return !(a == b);
	}

	public override bool Equals(object obj)
	{
		return obj is ProtocolIndex && this == (ProtocolIndex)obj;
	}

	public override int GetHashCode()
	{
		return (Main << 8) | Sub;
	}
}
