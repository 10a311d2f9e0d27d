/*
 * Update raises these on the game's thread, passing the socket itself as sender.
 */
using System.Net.Sockets;

// The events of AsyncClientSocket.
public delegate void AsyncSocketNotify(object sender);
/// <summary>
/// size is always data.Length, as Update passes it.
/// </summary>
public delegate void AsyncSocketReadHandler(object sender, byte[] data, int size);
public delegate void AsyncSocketErrorHandler(object sender, SocketError errorCode);
public delegate void AsyncSocketCommandHandler(object sender);
