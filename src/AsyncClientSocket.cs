using System;
using System.Collections.Generic;
using System.Net.Sockets;

/// <summary>
/// TCP client that connects, sends and receives on the socket's own threads and hands what
/// happened to the game in Update, on the game's thread: OnConnected, OnReceived (a copy of the
/// bytes read), OnDisconnected when the server closes, OnError with the socket error; then
/// CommandHandler once a frame. What a closed or replaced connection still reports is dropped.
/// Disconnect closes without an event.
/// </summary>
public class AsyncClientSocket
{
	private const int RECEIVE_BUFFER_SIZE = 8192;

	private enum EEvent
	{
		Connected,
		Received,
		Disconnected,
		Error,
	}

	private struct SocketEvent
	{
		public int session;
		public EEvent kind;
		public byte[] data;
		public SocketError error;
	}

	public event AsyncSocketNotify OnConnected;
	public event AsyncSocketNotify OnDisconnected;
	public event AsyncSocketReadHandler OnReceived;
	public event AsyncSocketErrorHandler OnError;
	public event AsyncSocketCommandHandler CommandHandler;

	private ENetStatus status = ENetStatus.Disconnected;
	public ENetStatus currentStatus
	{
		get { return status; }
	}

	private Socket socket;
	private int session;
	private byte[] receiveBuffer = new byte[RECEIVE_BUFFER_SIZE];
	private readonly object locker = new object();
	private Queue<SocketEvent> events = new Queue<SocketEvent>();
	private Queue<byte[]> sendQueue = new Queue<byte[]>();
	private bool sending;

	public void Connect(string address, int port)
	{
		Disconnect();

		Socket s = new Socket(SocketType.Stream, ProtocolType.Tcp);
		s.NoDelay = true;
		int id;
		lock (locker)
		{
			id = ++session;
			socket = s;
			sendQueue.Clear();
			sending = false;
		}
		status = ENetStatus.Connecting;

		try
		{
			s.BeginConnect(address, port, ConnectCallback, id);
		}
		catch (SocketException e)
		{
			Post(id, EEvent.Error, null, e.SocketErrorCode);
		}
		catch (Exception)
		{
			Post(id, EEvent.Error, null, SocketError.SocketError);
		}
	}

	public void Disconnect()
	{
		Socket s = Detach();
		if (s != null)
		{
			status = ENetStatus.Disconnecting;
			try
			{
				if (s.Connected)
					s.Shutdown(SocketShutdown.Both);
			}
			catch (Exception) { }
			s.Close();
		}
		status = ENetStatus.Disconnected;
	}

	public void Send(byte[] data, int offset, int length)
	{
		if (length <= 0)
			return;
		byte[] copy = new byte[length];
		Buffer.BlockCopy(data, offset, copy, 0, length);
		int id;
		lock (locker)
		{
			if (socket == null || status != ENetStatus.Connected)
				return;
			sendQueue.Enqueue(copy);
			if (sending)
				return;
			sending = true;
			id = session;
		}
		SendNext(id);
	}

	/// <summary>
	/// Raises the events that came in since the last call, in order, then CommandHandler.
	/// </summary>
	public void Update()
	{
		while (true)
		{
			SocketEvent evt;
			lock (locker)
			{
				if (events.Count == 0)
					break;
				evt = events.Dequeue();
				if (evt.session != session)
					continue;
			}

			switch (evt.kind)
			{
			case EEvent.Connected:
				status = ENetStatus.Connected;
				if (OnConnected != null)
					OnConnected(this);
				break;
			case EEvent.Received:
				if (OnReceived != null)
					OnReceived(this, evt.data, evt.data.Length);
				break;
			case EEvent.Disconnected:
				Close();
				if (OnDisconnected != null)
					OnDisconnected(this);
				break;
			case EEvent.Error:
				Close();
				if (OnError != null)
					OnError(this, evt.error);
				break;
			}
		}

		if (CommandHandler != null)
			CommandHandler(this);
	}

	private void Close()
	{
		Socket s = Detach();
		if (s != null)
			s.Close();
		status = ENetStatus.Disconnected;
	}

	/// <summary>
	/// Ends the session: the socket taken off (returned), its events and queued sends dropped.
	/// </summary>
	private Socket Detach()
	{
		lock (locker)
		{
			Socket s = socket;
			socket = null;
			++session;
			events.Clear();
			sendQueue.Clear();
			sending = false;
			return s;
		}
	}

	private void Post(int id, EEvent kind, byte[] data, SocketError error)
	{
		SocketEvent evt = new SocketEvent();
		evt.session = id;
		evt.kind = kind;
		evt.data = data;
		evt.error = error;
		lock (locker)
		{
			if (id == session)
				events.Enqueue(evt);
		}
	}

	private Socket Current(int id)
	{
		lock (locker)
		{
			return id == session ? socket : null;
		}
	}

	/// <summary>
	/// A call on the session's socket: false when it threw, a socket error posted as the session's error event.
	/// </summary>
	private bool Try(int id, Action call)
	{
		try
		{
			call();
			return true;
		}
		catch (SocketException e)
		{
			Post(id, EEvent.Error, null, e.SocketErrorCode);
		}
		catch (Exception) { }
		return false;
	}

	private void ConnectCallback(IAsyncResult ar)
	{
		int id = (int)ar.AsyncState;
		Socket s = Current(id);
		if (s == null || !Try(id, () => s.EndConnect(ar)))
			return;
		Post(id, EEvent.Connected, null, SocketError.Success);
		Receive(id, s);
	}

	private void Receive(int id, Socket s)
	{
		Try(id, () => s.BeginReceive(receiveBuffer, 0, receiveBuffer.Length, SocketFlags.None, ReceiveCallback, id));
	}

	private void ReceiveCallback(IAsyncResult ar)
	{
		int id = (int)ar.AsyncState;
		Socket s = Current(id);
		int size = 0;
		if (s == null || !Try(id, () => size = s.EndReceive(ar)))
			return;

		if (size <= 0)
		{
			Post(id, EEvent.Disconnected, null, SocketError.Success);
			return;
		}

		byte[] data = new byte[size];
		Buffer.BlockCopy(receiveBuffer, 0, data, 0, size);
		Post(id, EEvent.Received, data, SocketError.Success);
		Receive(id, s);
	}

	/// <summary>
	/// Sends the queued blocks one after another, each to its last byte.
	/// </summary>
	private void SendNext(int id)
	{
		Socket s;
		byte[] data;
		lock (locker)
		{
			s = id == session ? socket : null;
			if (s == null || sendQueue.Count == 0)
			{
				sending = false;
				return;
			}
			data = sendQueue.Peek();
		}
		BeginSend(id, s, data, 0);
	}

	private void BeginSend(int id, Socket s, byte[] data, int offset)
	{
		Try(id, () => s.BeginSend(data, offset, data.Length - offset, SocketFlags.None, SendCallback, new object[] { id, data, offset }));
	}

	private void SendCallback(IAsyncResult ar)
	{
		object[] state = (object[])ar.AsyncState;
		int id = (int)state[0];
		byte[] data = (byte[])state[1];
		int offset = (int)state[2];
		Socket s = Current(id);
		int sent = 0;
		if (s == null || !Try(id, () => sent = s.EndSend(ar)))
			return;

		offset += sent;
		if (offset < data.Length)
		{
			BeginSend(id, s, data, offset);
			return;
		}

		lock (locker)
		{
			if (id != session)
				return;
			sendQueue.Dequeue();
		}
		SendNext(id);
	}
}
