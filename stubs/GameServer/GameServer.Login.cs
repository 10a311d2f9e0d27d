// Game server stand-in, main kind 1 (system): login (1-1), the keep-alive's echo (1-9) and logout (1-12).
using System;

public partial class GameServer
{
	/// <summary> This server's id in the reply to a login (the Id that ServerList.txt gives it). </summary>
	public const ushort ServerId = 1;
	/// <summary> The server opened at the start of its game day (the daily refresh hour), so the first day's gifts are due. </summary>
	static readonly DateTime startTime = DateTime.Now.AddHours(-Consts.DAILY_REFRESH_HOUR).Date.AddHours(Consts.DAILY_REFRESH_HOUR);
	static readonly Random random = new Random();
	/// <summary> The app's switches sent with each login (Role.appAuthenticateSwitch, read by Function.GetFlag from 1):
	/// bit 3 on, the deposit offered where the role's cash is short (Role.CheckPrice). </summary>
	static readonly byte[] appAuthenticateSwitch = { 4, 0, 0, 0 };
	static uint lastRoleId = 10000;

	static readonly bool systemKinds = On((byte)EPacketReceiver.AppAuth, (byte)EAppAuth.Login, Login)
		&& On(1, 9, (client, packet) => { }) && On(1, 12, Logout);

	/// <summary>
	/// UISystem.SendLogout: the session ends. 1-12, then the end's cause (1-10: 13, back to the login screen,
	/// Main.DisconnectCheckCallback), and the connection closed; the role leaves the city.
	/// </summary>
	static void Logout(Client client, Packet packet)
	{
		client.Send(1, 12);
		Packet cause = new Packet();
		cause.Add((byte)13);
		client.Send(1, 10, cause);
		if (client.account != null && client.account.role != null)
			client.account.role.cityLine = 0;
		client.account = null;
		client.close = true;
	}

	/// <summary>
	/// Role.SendLogin: a quick login makes a new account; any other names its account and password (as typed,
	/// compared ignoring case as 2-11 compares the old one: the password box sends the new one lower-cased).
	/// ServerList is answered with the account's roles on this server, and the connection closed;
	/// Login and Register log in and then push the create-role screen (2-1) or the role's data
	/// (2-3); a reconnect only logs in.
	/// </summary>
	static void Login(Client client, Packet packet)
	{
		Shopper();
		Fighter();
		Reader();
		packet.Get<uint>();
		packet.Get<byte>();
		packet.Get<uint>();
		ELogin kind = (ELogin)packet.Get<byte>();
		EAccount accountKind = (EAccount)packet.Get<byte>();

		Account account;
		if (kind != ELogin.Reconnect && accountKind == EAccount.Quick)
		{
			lastRoleId++;
			account = new Account { name = "guest" + lastRoleId, password = random.Next(100000, 1000000).ToString(), roleId = lastRoleId };
			accounts.Add(account.name, account);
		}
		else
		{
			string name = packet.Get<string>();
			string password = packet.Get<string>();
			OtherGuilds();
			byte error = !accounts.TryGetValue(name, out account) ? (byte)1 : string.Compare(account.password, password, true) != 0 ? (byte)3 : (byte)0;
			if (error != 0)
			{
				Packet refused = new Packet();
				refused.Add((byte)0);
				refused.Add(error);
				client.Send(1, 1, refused);
				return;
			}
		}
		client.account = account;
		// A new session starts in the town (a reconnect stays where it was).
		if (kind != ELogin.Reconnect && account.role != null)
			account.role.cityLine = 0;

		Packet reply = new Packet();
		if (kind == ELogin.ServerList)
		{
			reply.Add((byte)2);
			reply.Add((byte)(account.role == null ? 0 : 1));
			if (account.role != null)
				reply.Add(new ServerAccountData { Id = ServerId, Name = account.role.name, level = account.role.data.level });
			client.Send(1, 1, reply);
			// The client logs in on a new connection once this one is closed (UILogin.ReOpenSeverList).
			client.close = true;
			return;
		}
		reply.Add((byte)1);
		reply.Add(account.roleId);
		reply.Add((ushort)1);
		reply.Add((ushort)1);
		reply.Add(ServerId);
		reply.Add((uint)random.Next());
		reply.Add(account.name);
		reply.Add(account.password);
		reply.Add(appAuthenticateSwitch, 0, 4);
		reply.Add(Now.ToOADate());
		reply.Add(startTime.ToOADate());
		client.Send(1, 1, reply);

		if (kind == ELogin.Reconnect)
			return;
		if (account.role == null)
			client.Send(2, 1);
		else
			SendRole(client);
	}
}
