// Game server stand-in, main kind 22's Tensha pills (天下丹, MTenshaDanData.m_ItmeId; UITenshaDan): a role beats the
// drum with its pills (22-23), every role online hears it (40-1 kind 7), and for an hour each other role may collect
// a drum bag a pill from the list of those who beat it (22-24), sending its thanks (22-25, heard as 22-26). A day
// allows 20 pills used (UITenshaDan's cap, told as 3-0 type 71) and 100 bags collected (MTenshaDanData's, 3-0 type 73).
using System;
using System.Collections.Generic;

public partial class GameServer
{
	public class PillUse
	{
		public uint roleId;
		public DateTime until;
		/// <summary> The roles that collected this pill's bag. </summary>
		public List<uint> collectors = new List<uint>();
	}

	public partial class RoleState
	{
		public byte pillsUsed;
		public ushort bagsCollected;
	}

	/// <summary> What collecting a pill gives: its drum bag. </summary>
	public const ushort DrumBag = 40163;
	const int PillsADay = 20;
	public static readonly List<PillUse> pillUses = new List<PillUse>();

	static readonly bool societyKinds = On((byte)ECmdGroup.Cmd_Fandan, 23, UsePills)
		&& On((byte)ECmdGroup.Cmd_Fandan, (byte)ECmd_Fandan.FanDanInfo, (c, p) => PillList(c))
		&& On((byte)ECmdGroup.Cmd_Fandan, 25, CollectPills);

	/// <summary> The pills of others that the role hasn't collected yet, still within their hour. </summary>
	static List<PillUse> Collectable(uint roleId)
	{
		lock (pillUses)
		{
			pillUses.RemoveAll(u => u.until <= DateTime.Now);
			return pillUses.FindAll(u => u.roleId != roleId && !u.collectors.Contains(roleId));
		}
	}

	/// <summary> The role's day's counts with its data after login (3-0 types 71 and 73: each also turns an open
	/// UITenshaDan to its page, so they come again only when they change). </summary>
	static void SendPillCounts(Client client)
	{
		SendRoleValue(client, 71, (byte)(PillsADay - client.account.role.pillsUsed));
		SendRoleValue(client, 73, client.account.role.bagsCollected);
	}

	/// <summary> Protocol_022_024: each pill's role id, name, minutes left, level and head. </summary>
	static void PillList(Client client)
	{
		List<PillUse> uses = Collectable(client.account.roleId);
		Packet packet = new Packet();
		packet.Add((ushort)uses.Count);
		foreach (PillUse use in uses)
		{
			Account giver = AccountOf(use.roleId);
			packet.Add(use.roleId);
			packet.Add(giver.role.name);
			packet.Add((ushort)Math.Ceiling((use.until - DateTime.Now).TotalMinutes));
			packet.Add(giver.role.data.level);
			packet.Add((byte)giver.role.gender);
		}
		client.Send(22, 24, packet);
	}

	/// <summary> UITenshaDan.OnClickUseTenshadan: how many. Success, the pills taken, the day's uses left (3-0 type 71)
	/// and the drum heard by every role online; Error_BroadItem_ItemIsNull with too few pills, _UseLimited past the day's
	/// uses. </summary>
	static void UsePills(Client client, Packet packet)
	{
		byte count = packet.Get<byte>();
		RoleState role = client.account.role;
		EProtocolCode result = count == 0 || CountOf(role, MTenshaDanData.m_ItmeId) < count ? EProtocolCode.Error_BroadItem_ItemIsNull
			: role.pillsUsed + count > PillsADay ? EProtocolCode.Error_BroadItem_UseLimited : EProtocolCode.Success;
		if (result == EProtocolCode.Success)
		{
			TakeItem(client, MTenshaDanData.m_ItmeId, count);
			role.pillsUsed += count;
			SendRoleValue(client, 71, (byte)(PillsADay - role.pillsUsed));
			lock (pillUses)
				for (int i = 0; i < count; i++)
					pillUses.Add(new PillUse { roleId = client.account.roleId, until = DateTime.Now.AddHours(1) });
		}
		client.Send(22, 23, ByteReply((byte)result));
		if (result != EProtocolCode.Success)
			return;
		Packet drum = ByteReply((byte)EProtocolCode._0x07);
		drum.Add(role.name);
		drum.Add(count);
		lock (clients)
			foreach (Client other in clients)
				if (other.account != null)
					other.Send(40, 1, drum);
	}

	/// <summary> UITenshaDan.protocol_22_25: the thanks. 1 and a drum bag a pill collected, up to the day's 100 (3-0 type
	/// 73), the thanks heard by the givers online (22-26); 2 at the day's 100; 3 nothing to collect. </summary>
	static void CollectPills(Client client, Packet packet)
	{
		string thanks = packet.Get<string>();
		RoleState role = client.account.role;
		List<PillUse> uses = Collectable(client.account.roleId);
		int bags = Math.Min(uses.Count, MTenshaDanData.m_MaxCnaReceivebyDay - role.bagsCollected);
		client.Send(22, 25, ByteReply((byte)(uses.Count == 0 ? 3 : bags <= 0 ? 2 : 1)));
		if (uses.Count == 0 || bags <= 0)
			return;
		List<uint> givers = new List<uint>();
		for (int i = 0; i < bags; i++)
		{
			uses[i].collectors.Add(client.account.roleId);
			if (!givers.Contains(uses[i].roleId))
				givers.Add(uses[i].roleId);
		}
		GiveItem(client, DrumBag, bags);
		role.bagsCollected += (ushort)bags;
		SendRoleValue(client, 73, role.bagsCollected);
		Packet heard = new Packet();
		heard.Add(role.name);
		heard.Add(thanks);
		foreach (uint giver in givers)
			Online(giver)?.Send(22, 26, heard);
	}
}
