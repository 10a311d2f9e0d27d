using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using UnityEngine;
using Xunit;

// The game's connection: commands framed as {123, 125, length, main, sub, fields}, every byte
// XORed with 168, split or joined by TCP as it likes, each handed to its ProtocolController handler.
public class NetworkTests
{
	[Fact]
	public void ServerCommandsReachTheirHandlersAndRepliesGoBackFramed()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		DateTime serverNow = DateTime.Now.AddHours(1);
		byte[] echo = { 5, 6, 7, 8, 9 };
		byte[] reply = null;
		Thread server = new Thread(() =>
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				byte[] time = GameServer.Frame(1, 2, BitConverter.GetBytes(serverNow.ToOADate()));
				byte[] ask = GameServer.Frame(1, 9, echo);
				byte[] both = new byte[time.Length + ask.Length];
				time.CopyTo(both, 0);
				ask.CopyTo(both, time.Length);
				stream.Write(both, 0, time.Length + 3);
				stream.Flush();
				Thread.Sleep(100);
				stream.Write(both, time.Length + 3, both.Length - time.Length - 3);
				stream.ReadTimeout = 3000;
				try
				{
					// Other commands the game sends meanwhile are passed over.
					while (reply == null)
					{
						byte[] head = new byte[6];
						stream.ReadExactly(head, 0, 6);
						byte[] frame = new byte[(head[2] ^ 168) | (head[3] ^ 168) << 8];
						head.CopyTo(frame, 0);
						stream.ReadExactly(frame, 6, frame.Length - 6);
						if ((head[4] ^ 168) == 1 && (head[5] ^ 168) == 9)
							reply = frame;
					}
				}
				catch (IOException)
				{
				}
			}
		});
		server.Start();

		ClientSocket socket = MonoSingleton<ClientSocket>.Inst;
		// Only this server in the list (a test before may have left its own).
		socket.Reset();
		socket.serverList.Add(new ServerData { address = "localhost", port = ((IPEndPoint)listener.LocalEndpoint).Port });
		socket.Connect();
		LoginTests.RunUntil(() => !server.IsAlive);
		server.Join();
		listener.Stop();
		socket.Reset();

		// The reply to 1-9 is the same command sent back, framed and masked the same way.
		Assert.Equal(GameServer.Frame(1, 9, echo), reply);
		Assert.InRange((Singleton<Role>.Inst.serverTimeSpan - TimeSpan.FromHours(1)).Duration().TotalSeconds, 0, 5);
	}
}
