using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Xunit;

// The game's own holders and its TCP client.
public class OwnClassesTests
{
	class Item : ICanIndex
	{
		public int AryIndex { get; set; }
	}

	[Fact]
	public void IndexArrayRemovesByMovingTheLastItemIntoTheHole()
	{
		IndexArray<Item> array = new IndexArray<Item>(1, 1);
		Item a = new Item(), b = new Item(), c = new Item();
		array.Add(a);
		array.Add(b);
		array.Add(c);
		array.Remove(a);

		Assert.Equal(2, array.Count);
		Assert.Same(c, array[0]);
		Assert.Equal(0, c.AryIndex);
		Assert.False(array.InArray(a));
		Assert.Equal(2, array.Sum((item, sum) => sum + 1));
	}

	[Fact]
	public void ProtocolIndexComparesMainAndSub()
	{
		Assert.True(new ProtocolIndex(4, 2) == ProtocolIndex.PlayerMove);
		Assert.True(new ProtocolIndex() == ProtocolIndex.None);
		Assert.True(ProtocolIndex.UseSkill != ProtocolIndex.None);
	}

	[Fact]
	public void StringUtilReadsNumbersAndText()
	{
		Assert.Equal(12, StringUtil.ToInt(" 12"));
		Assert.Equal(0, StringUtil.ToInt("x"));
		Assert.Equal("中文", StringUtil.ToText(StringUtil.ToBytes("中文")));
	}

	[Fact]
	public void AsyncClientSocketConnectsSendsAndReceivesInUpdate()
	{
		TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
		listener.Start();
		int port = ((IPEndPoint)listener.LocalEndpoint).Port;
		Thread server = new Thread(() =>
		{
			using (TcpClient client = listener.AcceptTcpClient())
			{
				NetworkStream stream = client.GetStream();
				byte[] buffer = new byte[3];
				int read = 0;
				while (read < 3)
					read += stream.Read(buffer, read, 3 - read);
				stream.Write(buffer, 0, 3);
				Thread.Sleep(200);
			}
		});
		server.Start();

		AsyncClientSocket socket = new AsyncClientSocket();
		bool connected = false, closed = false;
		byte[] received = null;
		socket.OnConnected += sender => connected = true;
		socket.OnReceived += (sender, data, size) => received = data;
		socket.OnDisconnected += sender => closed = true;
		socket.Connect("localhost", port);
		Assert.Equal(ENetStatus.Connecting, socket.currentStatus);

		DateTime end = DateTime.Now.AddSeconds(10);
		while (!closed && DateTime.Now < end)
		{
			socket.Update();
			if (connected && socket.currentStatus == ENetStatus.Connected && received == null)
			{
				socket.Send(new byte[] { 0, 1, 2, 3, 4 }, 1, 3);
				connected = false;
			}
			Thread.Sleep(10);
		}
		server.Join();
		listener.Stop();

		Assert.Equal(new byte[] { 1, 2, 3 }, received);
		Assert.True(closed);
		Assert.Equal(ENetStatus.Disconnected, socket.currentStatus);
	}
}
