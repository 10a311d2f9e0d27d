// Stand-in for UnityEngine.Application: its paths lie under one folder (Application.DataRoot, or the UNITY_PLAYER_DATA variable).
using System;
using System.IO;

namespace UnityEngine
{
	public class Application
	{
		static string s_Root;
		internal static string s_LoadedLevelName = "";

		// The folder that holds the player's data, persistent data and cache.
		public static string DataRoot
		{
			get
			{
				if (s_Root == null)
				{
					string env = Environment.GetEnvironmentVariable("UNITY_PLAYER_DATA");
					DataRoot = string.IsNullOrEmpty(env) ? Path.Combine(Directory.GetCurrentDirectory(), "PlayerData") : env;
				}
				return s_Root;
			}
			set { s_Root = Path.GetFullPath(value).Replace('\\', '/'); }
		}

		static string Sub(string name)
		{
			string p = DataRoot + "/" + name;
			Directory.CreateDirectory(p);
			return p;
		}

		public static string dataPath { get { return Sub("Data"); } }
		public static string persistentDataPath { get { return Sub("Persistent"); } }

		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		// Empty, as in a player that no web page hosts.
		public static string absoluteURL { get { return ""; } }

		public static bool isPlaying { get { return true; } }

		public static RuntimePlatform platform
		{
			get
			{
				if (OperatingSystem.IsWindows()) return RuntimePlatform.WindowsPlayer;
				if (OperatingSystem.IsMacOS()) return RuntimePlatform.OSXPlayer;
				return RuntimePlatform.LinuxPlayer;
			}
		}

		public static int targetFrameRate { get; set; } = -1;

		public static int loadedLevel { get { return 0; } }
		public static string loadedLevelName { get { return s_LoadedLevelName; } }
		public static bool isLoadingLevel { get; internal set; }

		public static AsyncOperation LoadLevelAsync(string name) { return FrameLoop.LoadLevel(name); }

		public static void Quit() { FrameLoop.QuitRequested = true; }
		// The URLs that OpenURL was asked to open, kept as no browser is started.
		public static readonly System.Collections.Generic.List<string> OpenedURLs = new System.Collections.Generic.List<string>();
		public static void OpenURL(string url) { OpenedURLs.Add(url); Debug.Log("OpenURL: " + url); }
	}
}
