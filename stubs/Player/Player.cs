// Stand-in for the Unity player: loads the first scene by creating the objects it holds, then runs frames.
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

static class Player
{
	static int Main(string[] args)
	{
		int frames = -1;
		for (int i = 0; i + 1 < args.Length; i++)
			if (args[i] == "--frames")
				frames = int.Parse(args[i + 1]);

		bool stop = false;
		Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };

		GameServer.Start(29100);
		UnityEngine.Debug.Log("Player: loading " + RMSGlobal.PROJECT_MAIN_SCENE);
		LoadMainScene();

		Stopwatch clock = Stopwatch.StartNew();
		for (int n = 0; n != frames && !stop && !FrameLoop.QuitRequested; n++)
		{
			FrameLoop.RunFrame();
			if (Application.targetFrameRate > 0)
			{
				int wait = (int)((n + 1) * 1000L / Application.targetFrameRate - clock.ElapsedMilliseconds);
				if (wait > 0)
					Thread.Sleep(wait);
			}
		}
		FrameLoop.Quit();
		UnityEngine.Debug.Log("Player: stopped at frame " + Time.frameCount);
		return 0;
	}

	// The objects of Assets/01.Scenes/Main.unity that the scripts look up rather than create: Main first,
	// then the main camera with its fisheye effect and the NGUI root with its camera, UIs and UI light.
	static void LoadMainScene()
	{
		new GameObject("Main").AddComponent<Main>();

		GameObject mainCamera = new GameObject("Main Camera");
		mainCamera.tag = "MainCamera";
		mainCamera.AddComponent<Camera>();
		Fisheye fishEye = mainCamera.AddComponent<Fisheye>();
		mainCamera.AddComponent<CameraController>().m_FishEye = fishEye;

		GameObject uiRoot = new GameObject("UI Root");
		uiRoot.AddComponent<UIRoot>();
		GameObject uiCamera = new GameObject("Camera");
		uiCamera.transform.parent = uiRoot.transform;
		uiCamera.AddComponent<UICamera>();
		GameObject uiLight = new GameObject("UILight");
		uiLight.transform.parent = uiRoot.transform;
		uiLight.AddComponent<UILightController>();
		UIs uis = uiRoot.AddComponent<UIs>();
		uis.m_Camera = uiCamera.AddComponent<Camera>();
	}
}
