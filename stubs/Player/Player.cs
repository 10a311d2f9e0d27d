// Stand-in for the Unity player: loads the first scene by creating the objects it holds, then runs frames; a script or standard input stands in for the finger on the screen.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Text;
using System.Threading;
using UnityEngine;

static class Player
{
	static readonly ConcurrentQueue<string> s_Lines = new ConcurrentQueue<string>();
	// The drag under way: its object, its move a frame and the frames left.
	static GameObject s_DragObject;
	static Vector2 s_DragStep;
	static int s_DragFrames;

	static int Main(string[] args)
	{
		int frames = -1;
		string script = null;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--frames") frames = int.Parse(args[i + 1]);
			if (args[i] == "--script") script = args[i + 1];
		}
		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("UNITY_RESOURCES")))
			Environment.SetEnvironmentVariable("UNITY_RESOURCES", Path.Combine(RepoRoot(), "Assets", "Resources"));

		bool stop = false;
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };
		if (script != null) foreach (string line in File.ReadAllLines(script)) s_Lines.Enqueue(line);
		else new Thread(() => { string line; while ((line = Console.ReadLine()) != null) s_Lines.Enqueue(line); }) { IsBackground = true }.Start();

		// The patch server stand-in, reached through the proxy setting as the phone reaches the real one over its network.
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + PatchServer.Start(Path.Combine(RepoRoot(), "stubs", "PatchServer", "WL")));

		// The installed app: the game's scripts where the phone's package holds them (FileVerify hashes them).
		string managed = Path.Combine(Application.dataPath, "assets", "bin", "Data", "Managed");
		Directory.CreateDirectory(managed);
		File.Copy(typeof(Main).Assembly.Location, Path.Combine(managed, "Assembly-CSharp.dll"), true);

		GameServer.Keep(Path.Combine(UnityEngine.Application.DataRoot, "GameServer.json"));
		GameServer.Start(29100);
		UnityEngine.Debug.Log("Player: loading " + RMSGlobal.PROJECT_MAIN_SCENE);
		FrameLoop.SceneLoader = LoadScene;
		FrameLoop.LoadFirstLevel(Path.GetFileNameWithoutExtension(RMSGlobal.PROJECT_MAIN_SCENE));

		Stopwatch clock = Stopwatch.StartNew();
		double due = 0;
		int wait = 0;
		string next;
		for (int n = 0; n != frames && !stop && !FrameLoop.QuitRequested; n++)
		{
			while (wait == 0 && !FrameLoop.QuitRequested && s_Lines.TryDequeue(out next)) wait = Command(next.Trim());
			if (FrameLoop.QuitRequested) break;
			if (s_DragFrames > 0)
			{
				FrameLoop.SendTo(s_DragObject, "OnDrag", s_DragStep);
				if (--s_DragFrames == 0)
				{
					FrameLoop.SendTo(s_DragObject, "OnPress", false);
					FrameLoop.SendTo(s_DragObject, "OnDragEnd", null);
				}
			}
			FrameLoop.RunFrame();
			// The drag's finger: down for a frame, then a step each frame, lifted for a frame after the last.
			if (FrameLoop.Touches.Length > 0 && FrameLoop.Touches[0].phase == TouchPhase.Ended) { FrameLoop.Touches = new Touch[0]; FrameLoop.Pointed = null; }
			else if (FrameLoop.Touches.Length > 0) { FrameLoop.Touches[0].position += s_DragStep; FrameLoop.Touches[0].phase = s_DragFrames > 0 ? TouchPhase.Moved : TouchPhase.Ended; }
			if (wait > 0) wait--;
			// The next frame is due a frame's time after this one, at the rate the game sets now (30 in a battle, 20 in
			// the town); a frame that ran late delays the next rather than bringing on frames of no time.
			if (Application.targetFrameRate > 0)
			{
				due = Math.Max(due + 1000.0 / Application.targetFrameRate, clock.ElapsedMilliseconds);
				Thread.Sleep(Math.Max(0, (int)(due - clock.ElapsedMilliseconds)));
			}
		}
		FrameLoop.Quit();
		UnityEngine.Debug.Log("Player: stopped at frame " + Time.frameCount);
		return 0;
	}

	// The folder that holds src/Game.csproj, above the player's own.
	static string RepoRoot()
	{
		string dir = AppContext.BaseDirectory;
		while (dir != null && !File.Exists(Path.Combine(dir, "src", "Game.csproj"))) dir = Path.GetDirectoryName(dir.TrimEnd('/', '\\'));
		return dir ?? Directory.GetCurrentDirectory();
	}

	// The active object at PATH; a part NAME#N of it, the Nth active one of the children of that name (the clones of one
	// template, such as a list's rows, share a name), counted from 1.
	static GameObject Find(string path)
	{
		string[] parts = path.Split('/');
		int first = Array.FindIndex(parts, p => p.Contains('#'));
		if (first < 0) return GameObject.Find(path);
		GameObject go = first == 0 ? null : GameObject.Find(string.Join("/", parts, 0, first));
		for (int i = first; i < parts.Length && go != null; i++)
		{
			int hash = parts[i].LastIndexOf('#');
			string name = hash < 0 ? parts[i] : parts[i].Substring(0, hash);
			int n = hash < 0 ? 1 : int.Parse(parts[i].Substring(hash + 1));
			GameObject next = null;
			foreach (Transform child in go.transform)
				if (child.name == name && child.gameObject.activeSelf && --n == 0) { next = child.gameObject; break; }
			go = next;
		}
		return go;
	}

	// Runs one input line; gives the frames to run before the next.
	static int Command(string line)
	{
		if (line.Length == 0 || line[0] == '#') return 0;
		Console.WriteLine("> " + line);
		string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		GameObject go = w.Length > 1 ? Find(w[1]) : null;
		if (w[0] == "frames") return int.Parse(w[1]);
		if (w[0] == "screen") { Screen(); return 0; }
		if (w[0] == "quit") { Application.Quit(); return 0; }
		if (w[0] != "click" && w[0] != "type" && w[0] != "drag") { Console.WriteLine("Player: unknown command " + w[0]); return 0; }
		if (go == null) { Console.WriteLine("Player: no active object " + (w.Length > 1 ? w[1] : "")); return 0; }
		switch (w[0])
		{
			case "click":
				// What NGUI's camera sends to the object under a tap: press, release, click; a second path names the
				// scene object (a role) under the finger, which the tap's ray into the scene hits.
				FrameLoop.Pointed = w.Length > 2 ? GameObject.Find(w[2]) : null;
				FrameLoop.SendTo(go, "OnPress", true);
				FrameLoop.SendTo(go, "OnPress", false);
				FrameLoop.SendTo(go, "OnClick", null);
				FrameLoop.Pointed = null;
				break;
			case "type":
				UIInput input = go.GetComponent<UIInput>();
				string[] text = line.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries);
				if (input != null) input.value = text.Length > 2 ? text[2].Trim() : "";
				else Console.WriteLine("Player: no UIInput at " + w[1]);
				break;
			case "drag":
				int n = int.Parse(w[4]);
				s_DragObject = go;
				s_DragStep = new Vector2(float.Parse(w[2], CultureInfo.InvariantCulture) / n, float.Parse(w[3], CultureInfo.InvariantCulture) / n);
				s_DragFrames = n;
				FrameLoop.Pointed = go;
				Camera eye = UICamera.mainCamera;
				Vector2 start = eye != null ? (Vector2)eye.WorldToScreenPoint(go.transform.position) : new Vector2(UnityEngine.Screen.width / 2, UnityEngine.Screen.height / 2);
				FrameLoop.Touches = new[] { new Touch { position = start, phase = TouchPhase.Began } };
				FrameLoop.SendTo(go, "OnPress", true);
				FrameLoop.SendTo(go, "OnDragStart", null);
				return n;
		}
		return 0;
	}

	// Each open screen (an active UIController), and under it each active widget with what it shows.
	static void Screen()
	{
		foreach (UIController ui in UnityEngine.Object.FindObjectsOfType(typeof(UIController)))
		{
			Console.WriteLine("screen " + ui.name);
			Widgets(ui.transform, PathOf(ui.transform));
		}
	}

	static void Widgets(Transform t, string path)
	{
		StringBuilder sb = new StringBuilder();
		UILabel label = t.GetComponent<UILabel>();
		UISprite sprite = t.GetComponent<UISprite>();
		UIInput input = t.GetComponent<UIInput>();
		UIToggle toggle = t.GetComponent<UIToggle>();
		UIProgressBar bar = t.GetComponent<UIProgressBar>();
		if (label != null) sb.Append(" text \"" + label.text.Replace("\n", "\\n") + "\"");
		if (sprite != null) sb.Append(" sprite " + sprite.spriteName);
		if (input != null) sb.Append(" input \"" + input.value + "\"");
		if (toggle != null) sb.Append(toggle.value ? " on" : " off");
		if (bar != null) sb.Append(" value " + bar.value.ToString(CultureInfo.InvariantCulture));
		if (t.GetComponent<UIButton>() != null || t.GetComponent<UIEventListener>() != null || t.GetComponent<UIEventTrigger>() != null) sb.Append(" button");
		if (sb.Length > 0) Console.WriteLine("  " + path + sb);
		foreach (Transform c in t)
			if (c.gameObject.activeSelf && c.GetComponent<UIController>() == null) Widgets(c, path + "/" + c.name);
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	// The objects of Assets/01.Scenes/Main.unity that the scripts look up rather than create: Main first,
	// then the main camera with its fisheye effect and camera path object, and the NGUI root with its camera, UIs and UI light.
	static void LoadScene(string level)
	{
		if (level != "Main") return;
		new GameObject("Main").AddComponent<Main>();
		new GameObject("CombineManager").AddComponent<CombineManager>();

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		Fisheye fishEye = mainCamera.AddComponent<Fisheye>();
		GameObject wanPathPos = new GameObject("WanPathPos");
		wanPathPos.SetActive(false);
		wanPathPos.AddComponent<TweenPosition>().enabled = false;
		wanPathPos.AddComponent<TweenScale>().enabled = false;
		UnityEngine.Object.DontDestroyOnLoad(wanPathPos);
		CameraController cameraController = mainCamera.AddComponent<CameraController>();
		cameraController.m_FishEye = fishEye;
		cameraController.m_WanPathPos = wanPathPos;

		GameObject uiRoot = new GameObject("UIRoot");
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("UICamera");
		uiCamera.transform.parent = uiRoot.transform;
		Camera camera = uiCamera.AddComponent<Camera>();
		// NGUI's camera: orthographic, a unit a pixel of the screen (the root is not scaled here).
		camera.orthographic = true;
		camera.orthographicSize = UnityEngine.Screen.height / 2f;
		uiCamera.AddComponent<UICamera>();
		GameObject uiLight = new GameObject("UILight");
		uiLight.transform.parent = uiRoot.transform;
		uiLight.AddComponent<UILightController>();
		UIs uis = uiRoot.AddComponent<UIs>();
		uis.m_Camera = camera;
		// The input-blocking mask that UIMain shows while the camera moves (UI_Mask/Collider, UIMain.cs:206).
		GameObject mask = new GameObject("UI_Mask");
		mask.transform.parent = uiRoot.transform;
		GameObject collider = new GameObject("Collider");
		collider.transform.parent = mask.transform;
		collider.SetActive(false);
	}
}
