// Stand-in for UnityEngine.Network, NetworkPlayer and Ping, as far as the scripts use them.
using System;
using System.Net;
using System.Net.Sockets;

namespace UnityEngine
{
	public class Network
	{
		public static NetworkPlayer player
		{
			get
			{
				string ip = "127.0.0.1";
				try
				{
					foreach (IPAddress a in Dns.GetHostAddresses(Dns.GetHostName()))
						if (a.AddressFamily == AddressFamily.InterNetwork && !IPAddress.IsLoopback(a)) { ip = a.ToString(); break; }
				}
				catch (SocketException) { }
				return new NetworkPlayer(ip);
			}
		}
	}

	public struct NetworkPlayer
	{
		readonly string m_Ip;
		internal NetworkPlayer(string ip) { m_Ip = ip; }
		public string ipAddress { get { return m_Ip ?? "0.0.0.0"; } }
		public override string ToString() { return ipAddress; }
	}

	// Answers only for loopback addresses; any other host is never reached.
	public sealed class Ping
	{
		readonly string m_Ip;
		readonly bool m_Done;

		public Ping(string address)
		{
			m_Ip = address;
			IPAddress ip;
			m_Done = IPAddress.TryParse(address, out ip) && IPAddress.IsLoopback(ip);
		}

		public bool isDone { get { return m_Done; } }
		public int time { get { return m_Done ? 0 : -1; } }
		public string ip { get { return m_Ip; } }
	}
}
