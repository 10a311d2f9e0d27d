// Stand-in for the game's server, which is not rebuilt here: loopback TCP in ClientSocket's framing
// ({123, 125, UInt16 length of the whole frame, main, sub, payload}, every byte XOR 168), payloads in
// Packet's encodings, each request answered from a small in-memory state of accounts and roles.
// One file a main kind (GameServer.Login.cs for 1, GameServer.Role.cs for 2, ...); each registers its
// handlers with On(main, sub, handler) in a static field, on the enum members the client sends on.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

public partial class GameServer
{
	public delegate void Handler(Client client, Packet packet);

	/// <summary> An account and its role on this server; role is null until it is created. </summary>
	public class Account
	{
		public string name;
		public string password;
		public uint roleId;
		public RoleState role;
		/// <summary> The hash of its client's scripts, as FileVerify sent it after the last login. </summary>
		public string fileHash;
	}

	/// <summary> A hero: its record and its bag, as 2-3 type 22 sends them (arrays at their full lengths). </summary>
	public class Hero
	{
		public WarriorSaveData data;
		public WarriorSaveBagData bag;
	}

	public partial class RoleState
	{
		public string name;
		public EGender gender;
		public byte weapon;
		public byte platform;
		public RoleData data = new RoleData { level = 1, money = 1000, physical = 100, physicalLimit = 100, energy = 100, energyLimit = 100 };
		public List<byte> towns = new List<byte> { 0 };
		public ushort bagLimit = 72;
		public ushort bagLimitMax = 144;
		public List<MyBagItem> bag = StartingBag();
		public List<Hero> heroes = StartingHeroes();
		public Dictionary<ushort, ushort> heroCoins = new Dictionary<ushort, ushort>();
		public DeploySaveData deploy = StartingTeam();
		public SpecialMission specialMission = new SpecialMission { _Data = new SpecialMission.RSMission[3] };
		public DailyMission[] dailyMissions = new DailyMission[10];
		public byte missionRefreshes;
		public byte missionsDone;
		public ushort missionScore;
		public RDBFlagS flags = new RDBFlagS();
		/// <summary> The stage being fought, from its challenge (10-51) to its result (10-59). </summary>
		public ushort stage;
	}

	/// <summary> One connection: the account logged in on it, and the way back to the client. </summary>
	public class Client
	{
		public Account account;
		public Stream stream;
		/// <summary> Set by a handler to close the connection after its reply. </summary>
		public bool close;

		public void Send(byte main, byte sub, Packet packet = null)
		{
			byte[] fields = new byte[packet == null ? 0 : packet.Length];
			if (fields.Length > 0)
				Array.Copy(packet.GetData(), packet.ReadIndex, fields, 0, fields.Length);
			byte[] frame = Frame(main, sub, fields);
			try
			{
				lock (this)
					stream.Write(frame, 0, frame.Length);
			}
			catch (Exception)
			{
				// The client has gone; its reader ends the connection.
			}
		}
	}

	/// <summary> A command as ClientSocket frames it: {123, 125, length, main, sub, fields}, every byte XORed with 168. </summary>
	public static byte[] Frame(byte main, byte sub, byte[] fields)
	{
		byte[] frame = new byte[6 + fields.Length];
		frame[0] = 123;
		frame[1] = 125;
		frame[2] = (byte)frame.Length;
		frame[3] = (byte)(frame.Length >> 8);
		frame[4] = main;
		frame[5] = sub;
		fields.CopyTo(frame, 6);
		for (int i = 0; i < frame.Length; i++)
			frame[i] ^= 168;
		return frame;
	}

	static Dictionary<int, Handler> handlers;
	public static Dictionary<string, Account> accounts = new Dictionary<string, Account>();
	/// <summary> The connections open now, so a message reaches the roles it is for. </summary>
	static readonly List<Client> clients = new List<Client>();

	static bool On(byte main, byte sub, Handler handler)
	{
		if (handlers == null)
			handlers = new Dictionary<int, Handler>();
		handlers[main << 8 | sub] = handler;
		return true;
	}

	/// <summary> The file that keeps the accounts between runs, as a server keeps its database; none keeps them for the run. </summary>
	static string keepFile;
	static readonly JsonSerializerSettings keeping = new JsonSerializerSettings { ContractResolver = new FieldsOnly() };

	/// <summary> The accounts' fields, as they are; computed properties aside. </summary>
	class FieldsOnly : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type type)
		{
			return type.GetFields(BindingFlags.Public | BindingFlags.Instance).Cast<MemberInfo>().ToList();
		}
	}

	/// <summary> Keeps the accounts in the file from now on, first taking back those it holds. </summary>
	public static void Keep(string file)
	{
		keepFile = file;
		if (file == null || !File.Exists(file))
			return;
		accounts = JsonConvert.DeserializeObject<Dictionary<string, Account>>(File.ReadAllText(file), keeping);
		foreach (Account account in accounts.Values)
			lastRoleId = Math.Max(lastRoleId, account.roleId);
	}

	/// <summary> Listens on loopback (0 = any free port) and returns the port. </summary>
	public static int Start(int port)
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		new Thread(() =>
		{
			while (true)
			{
				TcpClient tcp = listener.AcceptTcpClient();
				new Thread(() => Serve(tcp)) { IsBackground = true }.Start();
			}
		}) { IsBackground = true }.Start();
		return ((IPEndPoint)listener.LocalEndpoint).Port;
	}

	static void Serve(TcpClient tcp)
	{
		Client client = new Client { stream = tcp.GetStream() };
		lock (clients)
			clients.Add(client);
		// Sent every 10 seconds; the client sends it back (1-9).
		Timer keepAlive = new Timer(_ => client.Send(1, 9, Time()), null, 10000, 10000);
		try
		{
			client.Send(1, 0);
			client.Send(1, 2, Time());
			byte[] head = new byte[6];
			while (true)
			{
				client.stream.ReadExactly(head, 0, 6);
				for (int i = 0; i < 6; i++)
					head[i] ^= 168;
				if (head[0] != 123 || head[1] != 125)
					break;
				byte[] body = new byte[(head[2] | head[3] << 8) - 6];
				client.stream.ReadExactly(body, 0, body.Length);
				for (int i = 0; i < body.Length; i++)
					body[i] ^= 168;
				Packet packet = new Packet();
				packet.Add(body, 0, body.Length);
				Handler handler;
				lock (accounts)
				{
					if (!handlers.TryGetValue(head[4] << 8 | head[5], out handler))
						D.LogWarning("GameServer: no reply for [{0}][{1}]", head[4], head[5]);
					else
						try
						{
							handler(client, packet);
						}
						catch (Exception ex)
						{
							D.LogError("GameServer: [" + head[4] + "][" + head[5] + "] " + ex);
						}
					if (keepFile != null)
						File.WriteAllText(keepFile, JsonConvert.SerializeObject(accounts, keeping));
				}
				if (client.close)
					break;
			}
		}
		catch (Exception)
		{
			// The client closed the connection, or sent what isn't a frame.
		}
		finally
		{
			keepAlive.Dispose();
			lock (clients)
				clients.Remove(client);
			tcp.Close();
		}
	}

	/// <summary> The key's entry in a table kept for each role, made when first asked for. </summary>
	static V Entry<K, V>(Dictionary<K, V> table, K key, Func<V> make)
	{
		V value;
		if (!table.TryGetValue(key, out value))
			table[key] = value = make();
		return value;
	}

	/// <summary> A reply of these values, each as Packet.Add writes it. </summary>
	static void Send(Client client, byte main, byte sub, params object[] values)
	{
		Packet packet = new Packet();
		foreach (object value in values)
			packet.Add(value);
		client.Send(main, sub, packet);
	}

	static Packet Time()
	{
		Packet packet = new Packet();
		packet.Add(DateTime.Now.ToOADate());
		return packet;
	}
}
