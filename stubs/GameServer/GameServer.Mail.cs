// Game server stand-in, main kind 30 (mail): a role's mail (30-1), read or deleted (30-3), and read
// or claimed with its attachments (30-2), which go into the role's bag (GiveItem). Each role's
// mailbox starts with the reward of the opening event.
using System;
using System.Collections.Generic;

public partial class GameServer
{
	public class Mail
	{
		public int id;
		public string sender, title, content;
		public EAttachKind attachKind;
		public RewardData[] rewards = new RewardData[6];
		public EMailState state;
		public DateTime sent, expires;
	}

	static readonly Dictionary<uint, List<Mail>> mailboxes = new Dictionary<uint, List<Mail>>();
	static int lastMailId;

	static readonly bool mailKinds = On(30, 1, (c, p) => SendMailList(c)) && On(30, 2, (c, p) => ChangeMail(c, p, true))
		&& On(30, 3, (c, p) => ChangeMail(c, p, false));

	/// <summary> Puts a mail, with its items (at most six), in the role's mailbox; it keeps for 30 days. </summary>
	public static void SendMail(uint roleId, string sender, string title, string content, params RewardData[] items)
	{
		Mail mail = new Mail { id = ++lastMailId, sender = sender, title = title, content = content, sent = DateTime.Now, expires = DateTime.Now.AddDays(30) };
		mail.attachKind = items.Length == 0 ? EAttachKind.Non : EAttachKind.Common;
		for (int i = 0; i < mail.rewards.Length; i++)
			mail.rewards[i] = i < items.Length ? items[i] : new RewardData(EReward.EReward_Min, 0, 0);
		MailOf(roleId).Add(mail);
	}

	static List<Mail> MailOf(uint roleId)
	{
		List<Mail> mails;
		if (!mailboxes.TryGetValue(roleId, out mails))
		{
			mailboxes[roleId] = mails = new List<Mail>();
			SendMail(roleId, "系統", "開服活動獎勵", "恭喜少俠！開服活動的獎勵：在世界頻道發言用的靡音水，以及丹藥。",
				new RewardData(EReward.Item, WorldHorn, 5), new RewardData(EReward.Item, 1101, 2));
			SendMail(roleId, "系統", "維護公告", "伺服器將於週一上午進行例行維護。");
		}
		return mails;
	}

	static void AddTime(Packet packet, DateTime time)
	{
		packet.Add((byte)(time.Year - 2000));
		packet.Add((byte)time.Month);
		packet.Add((byte)time.Day);
		packet.Add((byte)time.Hour);
		packet.Add((byte)time.Minute);
		packet.Add((byte)time.Second);
	}

	/// <summary> Letter.SetMail: the count, then each mail, its six rewards at their full length. </summary>
	static void SendMailList(Client client)
	{
		List<Mail> mails = MailOf(client.account.roleId);
		Packet packet = new Packet();
		packet.Add((ushort)mails.Count);
		foreach (Mail mail in mails)
		{
			packet.Add(mail.id);
			packet.Add((int)client.account.roleId);
			packet.Add(mail.sender);
			packet.Add((byte)mail.attachKind);
			foreach (RewardData reward in mail.rewards)
			{
				packet.Add((byte)reward.kind);
				packet.Add(reward.parameters[0]);
				packet.Add(reward.parameters[1]);
			}
			packet.Add((int)mail.state);
			packet.Add(mail.title);
			packet.Add(0u);
			packet.Add(mail.content);
			packet.Add(0u);
			AddTime(packet, mail.sent);
			AddTime(packet, mail.expires);
		}
		client.Send(30, 1, packet);
	}

	/// <summary>
	/// UILetter.SendPacket / Send_GetMailItem: the count, the state asked for, the mails. Reading
	/// answers with the state; claiming (30-2, ReadGain) puts the items in the bag, removes the mail
	/// and answers Invisible with the mails claimed, then those a full bag kept back; deleting (30-3,
	/// Invisible) removes mail without items. 1 done; 2 the count is wrong; 3 a mail is not in the
	/// state that allows it (gone, or claimed already), and nothing is done.
	/// </summary>
	static void ChangeMail(Client client, Packet packet, bool attached)
	{
		byte sub = (byte)(attached ? 2 : 3);
		List<Mail> mails = MailOf(client.account.roleId);
		ushort count = packet.Get<ushort>();
		EMailState state = (EMailState)packet.Get<byte>();
		List<Mail> asked = new List<Mail>();
		for (int i = 0; i < count && packet.Length >= 4; i++)
		{
			int id = packet.Get<int>();
			asked.Add(mails.Find(m => m.id == id));
		}
		bool claim = attached && state == EMailState.ReadGain;
		byte result = asked.Count != count ? (byte)2
			: asked.Exists(m => m == null || (m.attachKind != EAttachKind.Non) != attached) ? (byte)3 : (byte)1;
		Packet reply = ByteReply(result);
		if (Refuse(client, 30, sub, reply, result))
			return;

		List<Mail> done = new List<Mail>(), kept = new List<Mail>();
		foreach (Mail mail in asked)
		{
			if (claim && !PutInBag(client, mail.rewards))
			{
				kept.Add(mail);
				continue;
			}
			mail.state = claim ? EMailState.Invisible : state;
			if (mail.state == EMailState.Invisible)
				mails.Remove(mail);
			done.Add(mail);
		}
		reply.Add((ushort)done.Count);
		reply.Add((byte)(claim ? EMailState.Invisible : state));
		foreach (Mail mail in done)
			reply.Add(mail.id);
		if (claim)
		{
			reply.Add((byte)kept.Count);
			foreach (Mail mail in kept)
			{
				reply.Add(mail.id);
				reply.Add((byte)EFailMailState.BagFull);
			}
		}
		client.Send(30, sub, reply);
	}

	/// <summary> Puts the items in the role's bag (GiveItem); false, and nothing put, if the bag has too few free places for the new stacks. </summary>
	static bool PutInBag(Client client, RewardData[] items)
	{
		RoleState role = client.account.role;
		int places = 0;
		foreach (RewardData item in items)
			if (item.kind == EReward.Item && item.parameters[0] != 0 && !role.bag.Exists(b => b.item.itemId == item.parameters[0]))
				places++;
		if (role.bag.Count + places > role.bagLimit)
			return false;
		foreach (RewardData item in items)
			if (item.kind == EReward.Item && item.parameters[0] != 0)
				GiveItem(client, (ushort)item.parameters[0], (int)item.parameters[1]);
		return true;
	}
}
