// Stand-in for the game's patch server: serves a folder as http://patch.example/WL/ to proxy-form requests on loopback.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public static class PatchServer
{
	const string HOST_PATH = "http://patch.example/WL/";

	/// <summary>Listens on a free port of 127.0.0.1 and returns it.</summary>
	public static int Start(string iFolder)
	{
		TcpListener tListener = new TcpListener(IPAddress.Loopback, 0);
		tListener.Start();
		Thread tThread = new Thread(() =>
		{
			while (true)
			{
				TcpClient tClient = tListener.AcceptTcpClient();
				ThreadPool.QueueUserWorkItem(_ => Answer(tClient, iFolder));
			}
		});
		tThread.IsBackground = true;
		tThread.Start();
		return ((IPEndPoint)tListener.LocalEndpoint).Port;
	}

	// One request a connection: "GET http://patch.example/WL/<path>?<query> HTTP/1.1", headers to the blank line.
	static void Answer(TcpClient iClient, string iRoot)
	{
		try
		{
			using (iClient)
			using (NetworkStream tStream = iClient.GetStream())
			{
				StreamReader tReader = new StreamReader(tStream, Encoding.ASCII);
				string[] tRequest = (tReader.ReadLine() ?? "").Split(' ');
				while (!string.IsNullOrEmpty(tReader.ReadLine())) { }

				byte[] tBody = null;
				if (tRequest.Length == 3 && tRequest[0] == "GET" && tRequest[1].StartsWith(HOST_PATH, StringComparison.OrdinalIgnoreCase))
				{
					string tPath = Uri.UnescapeDataString(tRequest[1].Substring(HOST_PATH.Length).Split('?')[0]).TrimStart('/');	// "WL//Android/..." as a web server takes it
					string tFile = Path.Combine(iRoot, tPath);
					if (File.Exists(tFile))
						tBody = File.ReadAllBytes(tFile);
				}
				string tStatus = tBody != null ? "200 OK" : "404 Not Found";
				tBody = tBody ?? Encoding.ASCII.GetBytes(tStatus);
				byte[] tHead = Encoding.ASCII.GetBytes("HTTP/1.1 " + tStatus + "\r\nContent-Length: " + tBody.Length + "\r\nConnection: close\r\n\r\n");
				tStream.Write(tHead, 0, tHead.Length);
				tStream.Write(tBody, 0, tBody.Length);
			}
		}
		catch (IOException) { }	// the client went away
	}
}
