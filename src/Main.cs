/*
 * Drives the client's top-level flow as a static scene state machine on a component that persists
 * across scene loads. Boot runs from the logo movie through version checks and resource, data and
 * UI loading, then to the contract screen or login. Later coroutines move between login, role
 * creation, lobby, multiplayer city and battle: each checks the current state, changes the scene,
 * opens that screen's UI and finally assigns the new state. Transitions hand off by starting the
 * next coroutine through CoroutineMgr, so every To* method depends on the state left by the
 * previous step. The class also owns the global time scale, with timed speed-ups that end by wall
 * clock or stage change and a pause that shifts their end time. Update ticks the battle and stage
 * singletons, refreshes server time and opens a quit prompt on Escape, while lifecycle hooks send
 * a logout event, schedule notifications and save the download list.
 */
#define DEBUG_LEVEL_ERROR
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System;
using Newtonsoft.Json;

public class Main : MonoBehaviourEx
{
	/// <summary>
	/// Backing field for state; every write goes through the setter, so each scene change is
	/// logged.
	/// </summary>
	private static EScene _state;
	/// <summary>
	/// Shared by all transition coroutines and compared with &gt;= Login in OnDestroy and
	/// OnApplicationPause, so those checks rely on the enum's declared order.
	/// </summary>
	public static EScene state
	{
		get
		{
			return _state;
		}
		set
		{
			_state = value;
			D.Log("state:" + _state.ToString());
		}
	}

	/// <summary>
	/// Marks how far PlayLogoToLoadData has got; InitSet resets it to None, and a failed version
	/// check leaves it at the last stage reached.
	/// </summary>
	public static EGameState Loadstate;
	/// <summary>
	/// When set in the inspector, InitSet deletes all PlayerPrefs before Setting.Load reads them.
	/// </summary>
	public bool deletePrefs;
	/// <summary>
	/// Copied from the static state in every Update so the inspector can show it.
	/// </summary>
	public EScene m_Gamestate;

	void Awake()
	{
		// Keeps this component and its Update running across the scene changes made by
		// Stage.ChangeScene.
		DontDestroyOnLoad(this);

		Application.targetFrameRate = 30;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		InitSet();

		MonoSingleton<WLDcGCM>.Inst.GetDeviceToken();
	}

	private void SendLogout(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		UIs.CloseUI<UICheckBox>();

		if (result != UICheckBox.ECheckResult.True)
		{
			return;
		}

		ClientSocket.Send((byte)KindOfClient.USER, (byte)ProtoIndexOfUser.LOGOFF, true, true);
	}

	/// <summary>
	/// Settings load here, before the boot coroutine that later reads acceptedContract and
	/// SelectDLType.
	/// </summary>
	public void InitSet()
	{
		state = EScene.Zero;
		Loadstate = EGameState.None;

		if (deletePrefs)
			PlayerPrefs.DeleteAll();

		Singleton<Setting>.Inst.Load();

		CoroutineMgr.StartCoroutineEx(ToPlayLogo());
	}

	/// <summary>
	/// A scale other than 1 needs a positive duration, or the call is ignored. Calling
	/// SetTimeScale(2f, 10f) in stage 5 runs at double speed until 10 wall-clock seconds pass or
	/// the stage is no longer 5; Update then resets it. A repeated call with the current scale
	/// returns early and does not extend the end time.
	/// </summary>
	public static void SetTimeScale(float timeScale, float duration = 0f)
	{
		if (Time.timeScale == timeScale)
			return;

		//獎勵加速時間開始
		if (timeScale != 1f)
		{
			if (duration <= 0f)
			{
				return;
			}
			timeScaleStageId = Singleton<Stage>.Inst.stageId;
			timeScaleEndTime = DateTime.Now.AddSeconds(duration);
		}
		else
		{
			// Returning to normal speed unbinds the stage and expires the end time at once.
			timeScaleStageId = 0;
			timeScaleEndTime = DateTime.Now;
		}
		Time.timeScale = timeScale;
	}

	/// <summary>
	/// Lets the TalkingData start, StageTimer and plugin setup run only on the first load that
	/// completes.
	/// </summary>
	private static bool isFirstLoad = true;
	private static bool bPauseGame;
	private static float saveTimeScale;
	/// <summary>
	/// Zero means the speed-up is not tied to a stage.
	/// </summary>
	private static ushort timeScaleStageId = 0;
	/// <summary>
	/// Starts at the current time, so no speed-up is active at launch.
	/// </summary>
	private static DateTime timeScaleEndTime = DateTime.Now;
	private static DateTime pauseTime = DateTime.MinValue;

	/// <summary>
	/// Calls repeating the current pause state are ignored, so the saved scale is never overwritten
	/// by the 0 set while paused. On resume the end time moves forward by the paused span: a
	/// speed-up with 6 s left, paused for 4 s, still has 6 s left.
	/// </summary>
	public static void SetGamePauseState(bool iPauseState)
	{
		if (bPauseGame == iPauseState)
			return;

		bPauseGame = iPauseState;

		if (bPauseGame)
		{
			saveTimeScale = Time.timeScale;
			pauseTime = DateTime.Now;
			Time.timeScale = 0;
		}
		else
		{
			Time.timeScale = saveTimeScale;
			timeScaleEndTime += DateTime.Now - pauseTime;
			saveTimeScale = 0;
			pauseTime = DateTime.MinValue;
		}
	}

	private float m_ResolutionX = 1024; //螢幕長
	private float m_ResolutionY = 576; //螢幕寬
	private float m_OrthographicSize = 	5; //低解析度大小

	void Update()
	{
		m_Gamestate = state;

		BattleManager.Inst.Update();

		Singleton<Stage>.Inst.Update();

		// Server time is the local clock plus the offset kept on Role.
		Singleton<Role>.Inst.serverDateTime = DateTime.Now.Add(Singleton<Role>.Inst.serverTimeSpan);

		// The expiry check is skipped while paused; SetGamePauseState makes up for the paused time
		// on resume.
		if (!bPauseGame)
		{
			// A speed-up ends when its time runs out or the stage differs from the one it began
			// in. While a sequence plays the reset is put off and checked again every frame.
			if (DateTime.Now >= timeScaleEndTime || (timeScaleStageId != 0 && timeScaleStageId != Singleton<Stage>.Inst.stageId))
			{
				if (SquencerMgr.IsPlaying == false)
					SetTimeScale(1f, 0f);
			}
		}

		//要關閉
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (UIs.GetUI<UICheckBox>() != null)
			{
				// A check box that is already open gets its sorting order set to its panel depth
				// before the quit prompt opens.
				UIPanel panel = UIs.GetUI<UICheckBox>().GetComponent<UIPanel>();
				panel.sortingOrder = panel.depth;
			}

			// Text entries are used when entry 419 is non-empty; otherwise the built-in strings
			// give the same title, message and buttons.
			if (Text.Get(419) != string.Empty)
			{
				UIs.OpenUI<UICheckBox>(Text.Get(419), Text.Get(420), Text.Get(111), Text.Get(112), string.Empty, new UICheckBox.CheckCallback(QuitAppCheckCallback));
			}
			else
			{
				UIs.OpenUI<UICheckBox>("離開遊戲", "大俠是否確定要離開竹林深處？", "確定", "取消", string.Empty, new UICheckBox.CheckCallback(QuitAppCheckCallback));
			}
		}
	}

	/// <summary>
	/// Waits one frame after setting ToPlayLogo, plays the logo with hidden controls, then hands
	/// off to ToLoadData.
	/// </summary>
	public static IEnumerator ToPlayLogo()
	{
		state = EScene.ToPlayLogo;

		D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");
		yield return null;

		Handheld.PlayFullScreenMovie("Logo_TW.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.AspectFit);

		state = EScene.PlayLogo;

		CoroutineMgr.StartCoroutineEx(ToLoadData());
	}

	/// <summary>
	/// Loading only runs when coming from PlayLogo; any other state goes straight to LoadData and
	/// the contract/login choice.
	/// </summary>
	public static IEnumerator ToLoadData()
	{
		UIs.CloseUI<UIJoystick>();
		Audio.PlayMusic(Consts.BGMusic_Login);

		switch (state)
		{
			case EScene.PlayLogo:
				UIs.OpenUI<UIWaiting>(UIWaiting.EWaiting.Data);
				UIs.LoadLocalUI();

				yield return CoroutineMgr.StartCoroutineEx(PlayLogoToLoadData()).coroutine;
				// Any RMS version state other than NONE stops the chain here, and state stays at
				// the value left by PlayLogoToLoadData.
				if (RMS.VersionState != ERMS.NONE)
				{
					yield break;
				}
				break;
		}

		state = EScene.LoadData;
		UIs.OpenUI<UIMessage>();

		if (Singleton<Setting>.Inst.acceptedContract)
			CoroutineMgr.StartCoroutineEx(ToLogin());
		else
		{
			// The waiting screen closes here only on the contract path; on the login path ToLogin
			// closes it.
			UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Data);
			CoroutineMgr.StartCoroutineEx(ToContract());
		}
	}

	/// <summary>
	/// Started from ToLoadData when the contract has not been accepted; after one frame the state
	/// becomes Contract.
	/// </summary>
	public static IEnumerator ToContract()
	{
		switch (state)
		{
			case EScene.LoadData:
				CoroutineMgr.StartCoroutineEx(LoadDataToContract());
				break;
		}
		yield return null;

		state = EScene.Contract;
	}

	/// <summary>
	/// Zero runs only the shared tail. LoadData, Contract and Login open the login UI (building it
	/// through LoadDataToLogin if absent) while changing to the login scene. CreateRole, Lobby,
	/// Multiplayer and Game pass through ToLogin first. All of these cases end with the waiting
	/// screen closed, fisheye at 0.1 and state set to Login.
	/// </summary>
	public static IEnumerator ToLogin()
	{
		UIs.CloseUI<UIJoystick>();
		Audio.PlayMusic(Consts.BGMusic_Login);

		RenderSettingsController.SetRender(ERenderKind.Login, EQuality.None, eWeatherType.None);

		switch (state)
		{
			case EScene.Zero:
				break;

			case EScene.LoadData:
			case EScene.Contract:
			case EScene.Login:

				// LoadDataToLogin waits until the stage leaves Loading before it opens the login
				// UI.
				if (UIs.GetUI<UILogin>() == null)
				{
					CoroutineMgr.StartCoroutineEx(LoadDataToLogin());
				}
				else
				{
					UIs.OpenUI<UILogin>(true);
				}

				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Login, 0, 0, 0)).coroutine;
				yield return null;
				break;

			case EScene.CreateRole:
				state = EScene.ToLogin;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

				UIs.CloseUI<UICreateRole>();

				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Login, 0, 0, 0)).coroutine;
				yield return null;

				UIs.OpenUI<UILogin>();
				break;

			case EScene.Lobby:
			case EScene.Multiplayer:
				state = EScene.ToLogin;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Login, 0, 0, 0)).coroutine;
				yield return null;

				UIs.OpenUI<UILogin>();
				break;

			case EScene.Game:
				state = EScene.ToLogin;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");
				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Login, 0, 0, 0)).coroutine;
				yield return null;
				UIs.OpenUI<UILogin>();
				break;
		}

		UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.Data);

		// Login uses a fisheye strength of 0.1; role creation and the lobby set it back to 0.
		CameraController.Inst.m_FishEye.strengthX = 0.1f;
		CameraController.Inst.m_FishEye.strengthY = 0.1f;

		yield return null;

		state = EScene.Login;

		UIs.OpenUI<UIHUD>();
		UIs.OpenUI<UIBuy_interface>();
		UIs.CloseUI<UIBuy_interface>();

		CameraController.Inst.m_IsLoginToLobby = true;
	}

	/// <summary>
	/// Starts LoginToCreateRole, which sets ToCreateRole, then plays the story movie, which input
	/// can cancel, and opens role creation; state becomes CreateRole one frame later.
	/// </summary>
	public static IEnumerator ToCreateRole()
	{
		UIs.CloseUI<UIJoystick>();
		Audio.PlayMusic(Consts.BGMusic_CreateRole);

		RenderSettingsController.SetRender(ERenderKind.CreateRole, EQuality.None, eWeatherType.None);

		CoroutineMgr.StartCoroutineEx(LoginToCreateRole());

		CameraController.Inst.m_FishEye.strengthX = 0f;
		CameraController.Inst.m_FishEye.strengthY = 0f;

		UIs.CloseUI<UILogin>();
		yield return null;

		Handheld.PlayFullScreenMovie("Story.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

		UIs.OpenUI<UICreateRole>();

		yield return null;

		state = EScene.CreateRole;
	}

	public delegate void FinishCallBack();
	/// <summary>
	/// Held callback run once at the end of ToMultiplayer and then cleared.
	/// </summary>
	public static Main.FinishCallBack m_ToMultiplayerEndCall = null;
	/// <summary>
	/// Set by CreateRoleToGame so that the next Game-to-Lobby move opens UIMain; cleared there and
	/// in DisconnectCheckCallback.
	/// </summary>
	private static bool m_IsStageID = false;
	/// <summary>
	/// Matches FinishCallBack, so it can be passed to ToLobby or ToMultiplayer: it heads for the
	/// drum when FindRoad is set, then continues the guide lesson.
	/// </summary>
	public static void MultiplayerCallBack()
	{
		if (Singleton<MTenshaDanData>.Inst.FindRoad == true)
		{
			Singleton<MTenshaDanData>.Inst.GoToDrum();
		}
		Singleton<RookieGuideMgr>.Inst.SpecialLessonContinue(RookieGuideMgr.ESpecailLessonID.IntoDaDou_02_LetsGo);
	}

	/// <summary>
	/// iCallBack is used only on the Game branch when returning to the lobby scene. From
	/// ToMultiplayer nothing changes scene, yet state still ends as Lobby at 20 fps.
	/// </summary>
	public static IEnumerator ToLobby(Main.FinishCallBack iCallBack = null)
	{
		UIs.OpenUI<UIJoystick>();
		Audio.PlayMusic(7008);

		RenderSettingsController.SetRender(ERenderKind.Main, EQuality.None, eWeatherType.None);

		CameraController.Inst.m_FishEye.strengthX = 0f;
		CameraController.Inst.m_FishEye.strengthY = 0f;

		switch (state)
		{
			case EScene.Login:

				state = EScene.ToLobby;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");
				Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Login, true, true);

				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Lobby, 1, 0, 0)).coroutine;
				yield return null;

				Singleton<MTenshaDanData>.Inst.m_BoradTime = 3f;

				UIs.OpenUI<UIMain>();
				break;

			// Unlike the other branches, this one does not pass through ToLobby.
			case EScene.CreateRole:
				UIs.FreeUI<UICreateRole>();
				Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Login, true, true);
				UIs.current.m_UILightController.gameObject.SetActive(false);

				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Lobby, 1, 0, 0)).coroutine;
				yield return null;

				UIs.OpenUI<UIMain>();
				break;

			case EScene.Game:
				state = EScene.ToLobby;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

				// m_IsTownSize picks the target: the lobby (opening UIMain after a role's first
				// battle and running the callback) or the world scene, where the callback is not
				// called.
				if (Singleton<Stage>.Inst.m_IsTownSize == EStaticScene.Lobby)
				{
					yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Lobby, 1, 0, 0)).coroutine;
					yield return null;

					if (m_IsStageID == true)
					{
						UIs.OpenUI<UIMain>();
						m_IsStageID = false;
					}
					if (iCallBack != null)
					{
						iCallBack();
					}
				}

				if (Singleton<Stage>.Inst.m_IsTownSize == EStaticScene.World)
				{
					yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.World, 0, 0, 0)).coroutine;
				}
				break;

			case EScene.Multiplayer:
				state = EScene.ToLobby;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");
				Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.City, true, true);
				UIs.GetUI<UIMain>().UpdataUI(false, true);

				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.Lobby, 1, 0, 0)).coroutine;
				yield return null;

				UIs.GetUI<UIMain>().UpdataUI(true, true);
				break;

			case EScene.ToMultiplayer:
				break;
		}

		yield return null;

		UIs.OpenUI<UIJoystick>();
		UIs.OpenUI<UIHUD>();
		UIs.OpenUI<UIMain_interface>();

		// Chat opens only while the role info panel is hidden.
		if (UIs.Visible<UIRoleMoreInfo>() == false)
		{
			UIs.OpenUI<UIChat>();
		}

		state = EScene.Lobby;
		// The lobby runs at 20 fps; boot and battle use 30.
		Application.targetFrameRate = 20;
	}

	/// <summary>
	/// i_PVP is passed only to the arena battle UI.
	/// </summary>
	public static IEnumerator ToGame(EArenaTeamIndex i_PVP = EArenaTeamIndex.Non)
	{
		UIs.CloseUI<UIJoystick>();
		UIs.GetUI<UIHUD>().ShowAllHUD(true);

		UnityEngine.Camera iCamera = CameraController.Inst.m_Camera;
		// Turns off culling the UI and OnlyShow layers for the battle camera.
		iCamera.cullingMask = ~((1 << Consts.Unity_Layer_UI) | (1 << Consts.Unity_Layer_OnlyShow));

		switch (state)
		{
			case EScene.Login:
				state = EScene.ToGame;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");
				Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Login, true, true);
				yield return null;
				break;

			// This branch leaves through yield break after starting CreateRoleToGame, so the
			// battle UI and the Game state below are not set here; state stays ToGame.
			case EScene.CreateRole:
				state = EScene.ToGame;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

				UIs.FreeUI<UICreateRole>();
				Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Login, true, true);
				UIs.current.m_UILightController.gameObject.SetActive(false);

				CameraController.Inst.ShowCamera(true, 0.01f, 1000f);

				yield return null;

				CoroutineMgr.StartCoroutineEx(CreateRoleToGame());
				yield break;

			case EScene.Lobby:
				CoroutineMgr.StartCoroutineEx(LobbyToGame());
				UIs.CloseUI<UIMain_interface>();
				break;

			case EScene.Multiplayer:
				CoroutineMgr.StartCoroutineEx(MultiplayerToGame());
				UIs.CloseUI<UIMain_interface>();
				break;
		}

		yield return null;

		// Arena opens the PVP battle UI, GuildChallenge opens no battle UI, and every other stage
		// kind opens UIBattle.
		switch (Singleton<Stage>.Inst.kind)
		{
			case EStage.Arena:
				{
					UIs.OpenUI<UIBattle_PVP>(i_PVP);
				}
				break;

			case EStage.GuildChallenge:
				break;

			default:
				{
					UIs.OpenUI<UIBattle>();
				}
				break;
		}
		UIs.OpenUI<UIHUD>();
		UIs.OpenUI<UIChat>();

		state = EScene.Game;
		Application.targetFrameRate = 30;
	}

	/// <summary>
	/// A null iCallBack keeps any callback stored earlier. EnterStage runs before the state switch
	/// whatever the state; a state outside the three cases changes no scene but still ends as
	/// Multiplayer.
	/// </summary>
	public static IEnumerator ToMultiplayer(ushort stageId, ushort zoneId, ushort activityId, Main.FinishCallBack iCallBack = null)
	{
		if (iCallBack != null)
		{
			m_ToMultiplayerEndCall = iCallBack;
		}

		UIs.OpenUI<UIJoystick>();
		Audio.PlayMusic(Consts.BGMusic_Lobby);
		RenderSettingsController.SetRender(ERenderKind.City, EQuality.None, eWeatherType.None);

		Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Lobby, false, false);
		BattleManager.EnterStage(stageId, ProtocolIndex.LeaveTown, EVerifier.Server, 3);

		switch (state)
		{
			case EScene.Lobby:

				state = EScene.ToMultiplayer;
				UIs.GetUI<UIMain>().UpdataUI(false, true);

				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.City, stageId, zoneId, activityId)).coroutine;
				yield return null;

				UIs.GetUI<UIMain>().UpdataUI(true, true);
				break;

			case EScene.Game:

				state = EScene.ToMultiplayer;
				D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.City, stageId, zoneId, activityId)).coroutine;
				yield return null;
				break;

			case EScene.Multiplayer:
				yield return CoroutineMgr.StartCoroutineEx(Singleton<Stage>.Inst.ChangeScene(EStaticScene.City, stageId, zoneId, activityId)).coroutine;
				yield return null;
				Extension.SetActive(UIs.GetUI<UIMain>().m_MBypass, false);
				break;
		}


		UIs.OpenUI<UIHUD>();
		UIs.OpenUI<UIMain_interface>();
		UIs.OpenUI<UIChat>();

		yield return null;

		// Chat is closed again when the role info panel is showing, as ToLobby does.
		if (UIs.GetUI<UIRoleMoreInfo>() != null)
		{
			if (UIs.Visible<UIRoleMoreInfo>() == true)
			{
				UIs.CloseUI<UIChat>();
			}
		}

		//特別回呼
		if (m_ToMultiplayerEndCall != null)
		{
			// Cleared after the call, so a stored callback runs only once.
			m_ToMultiplayerEndCall();
			m_ToMultiplayerEndCall = null;
		}
		state = EScene.Multiplayer;
	}

	public static IEnumerator PlayLogoToLoadData()
	{
		state = EScene.ToLoadData;
		D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

		if (Network.player.ipAddress.ToString().Equals("0.0.0.0"))
		{
			MonoSingleton<ClientSocket>.Inst.OpenDisconnectChckBox(false);
			yield break;
		}

		if (isFirstLoad)
		{
			TalkingData.Start();
		}

		RMSGlobal.ResetRMS();

		yield return CoroutineMgr.StartCoroutineEx(RMSGlobal.LoadResourcePath()).coroutine;

		if (!RMSGlobal.CheckVersionState(true))
		{
			yield break;
		}

		// LoadFTPtxt is retried until it sets IsLoadFTPTxt, so this loop does not end while it
		// keeps failing.
		while (!Singleton<Data>.Inst.IsLoadFTPTxt)
		{
			yield return CoroutineMgr.StartCoroutineEx(Singleton<Data>.Inst.LoadFTPtxt()).coroutine;
		}

		D.Log("RMS狀態:" + RMS.VersionState.ToString());

		if (!RMSGlobal.CheckVersionState(true))
		{
			yield break;
		}

		yield return null;

		// Max means no download type chosen yet; the loop waits a frame at a time until the
		// UIDLBox choice changes it.
		if (Singleton<Setting>.Inst.SelectDLType == EBundleDLType.Max)
		{
			UIs.OpenUI<UIDLBox>();

			while (Singleton<Setting>.Inst.SelectDLType == EBundleDLType.Max)
			{
				yield return null;
			}

			D.Log("DL Type = " + Singleton<Setting>.Inst.SelectDLType.ToString());
		}

		Loadstate = EGameState.LoadAssets;

		yield return CoroutineMgr.StartCoroutineEx(RMS.StartLoad()).coroutine;

		if (!RMSGlobal.CheckVersionState(true))
		{
			yield break;
		}

		UIs.GetUI<UIWaiting>().InitTexture();

		Loadstate = EGameState.LoadData;

		yield return CoroutineMgr.StartCoroutineEx(Singleton<Data>.Inst.StartLoad()).coroutine;

		Loadstate = EGameState.LoadUI;

		yield return CoroutineMgr.StartCoroutineEx(UIs.StartLoad()).coroutine;

		Loadstate = EGameState.LoadCoimbineInfo;

		yield return CoroutineMgr.StartCoroutineEx(CombineManager.StartLoad()).coroutine;

		Loadstate = EGameState.Complete;

		yield return Resources.UnloadUnusedAssets();
		yield return CoroutineMgr.StartCoroutineEx(FileVerify.LoadFileHash(false)).coroutine;
		System.GC.Collect();

		// The stage is initialized on every load, while the timer and plugins start only once.
		Singleton<Stage>.Inst.Initialize();
		if (isFirstLoad == true)
		{
			isFirstLoad = false;

			StageTimer.StartTimer();

			Singleton<PluginManager>.Inst.InitPlugin();
		}
	}

	public static IEnumerator LoadDataToContract()
	{
		state = EScene.ToContract;

		UIs.OpenUI<UIContract>();

		yield return null;
	}

	public static IEnumerator LoadDataToLogin()
	{
		state = EScene.ToLogin;

		while (Singleton<Stage>.Inst.state == EStageState.Loading)
		{
			yield return null;
		}

		UIs.OpenUI<UILogin>(true);

		yield return null;
	}

	public static IEnumerator LoginToCreateRole()
	{
		state = EScene.ToCreateRole;
		D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

		Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Login, false, false);

		yield return null;
	}

	/// <summary>
	/// Uses stage 102, reads the dialogue flag from the role's flag bytes at that stage's sign
	/// index and sends ENTERSTAGE with the stage id, 0 and a 16-bit 0. It sets no state, so it
	/// stays ToGame.
	/// </summary>
	public static IEnumerator CreateRoleToGame()
	{
		Packet sendPacket = new Packet();

		Singleton<Role>.Inst.m_CurPuzzleID = 102;

		m_IsStageID = true;
		Singleton<Role>.Inst.m_IsDialogueSign = Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)Singleton<Data>.Inst.stageData[Singleton<Role>.Inst.m_CurPuzzleID].m_StageSign);

		sendPacket.Add(Singleton<Role>.Inst.m_CurPuzzleID);
		sendPacket.Add(0);
		sendPacket.Add((UInt16)0);
		ClientSocket.Send((byte)KindOfClient.STAGE, (byte)ProtoIndexOfStage.ENTERSTAGE, sendPacket, true, true);

		yield return null;
	}

	public static IEnumerator LobbyToGame()
	{
		state = EScene.ToGame;
		D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

		Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.Lobby, false, false);

		yield return null;
	}

	public static IEnumerator MultiplayerToGame()
	{
		state = EScene.ToGame;
		D.Log("[ff0000]-----------目前遊戲狀態" + state.ToString() + "----------[-]");

		Singleton<Stage>.Inst.ShowChangeScene(EStaticScene.City, true, true);

		yield return null;
	}

	/// <summary>
	/// Only after reaching Login does it send a JSON logout event with the account and server time
	/// and schedule notifications.
	/// </summary>
	void OnDestroy()
	{
		if (state >= EScene.Login)
		{
			Singleton<SDKFunction>.Inst.SendEvent("Logout", "logout", JsonConvert.SerializeObject(
				new LogData(Singleton<Role>.Inst.loginAccount, 
					Singleton<Role>.Inst.serverDateTime.ToString()
				)
			));
		}

		if (state >= EScene.Login)
		{
			Notifications.SetNotificationsTime();
		}
	}

	/// <summary>
	/// True quits and False closes the box; any other result leaves the box open.
	/// </summary>
	static void RetryCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		if (result == UICheckBox.ECheckResult.True)
		{
			Application.Quit();
		}
		else if (result != UICheckBox.ECheckResult.False)
		{
			return;
		}

		UIs.CloseUI<UICheckBox>();
	}

	/// <summary>
	/// Same handling as RetryCallback: True quits, False closes the box, anything else leaves it
	/// open.
	/// </summary>
	void QuitCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		if (result == UICheckBox.ECheckResult.True)
		{
			Application.Quit();
		}
		else if (result != UICheckBox.ECheckResult.False)
		{
			return;
		}
		UIs.CloseUI<UICheckBox>();
	}

	/// <summary>
	/// Only True acts: it skips a playing sequence, resets the open UIs and flags, closes all UI
	/// and restarts ToLogin, which picks its branch from the state left by the scene that was
	/// active, then clears queued socket and battle commands.
	/// </summary>
	public static void DisconnectCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		if (result != UICheckBox.ECheckResult.True)
		{
			return;
		}

		SquencerMgr.Skip();

		UIs.CloseUI<UICheckBox>();

		m_IsStageID = false;
		if (UIs.GetUI<UILogin>() != null)
		{
			UIs.GetUI<UILogin>().m_IsPlayWhiteBG = true;
			UIs.GetUI<UILogin>().UpdateAccount();
			UIs.GetUI<UILogin>().m_TWLoginBtn.isEnabled = true;
		}

		if (UIs.GetUI<UIMain>() != null)
		{
			if (UIs.GetUI<UIMain>().m_Main_NPC.gameObject.activeSelf == true)
			{
				UIs.GetUI<UIMain>().ReturnUI();
			}
		}

		if (UIs.GetUI<UIWelfare_Surprise>() != null)
		{
			UIs.FreeUI<UIWelfare_Surprise>();
		}

		if (UIs.GetUI<UIMyRoles>() != null)
		{
			UIs.GetUI<UIMyRoles>().InitSet();
		}

		if (UIs.GetUI<UIRoleMoreInfo>() != null)
		{
			UIs.GetUI<UIRoleMoreInfo>().InitSet();
		}

		if (UIs.GetUI<UIPermanentRed>() != null)
		{
			UIs.GetUI<UIPermanentRed>().InitSet();
		}

		if (UIs.GetUI<UISophisticated>() != null)
		{
			UIs.GetUI<UISophisticated>().InitSet();
		}

		Singleton<Role>.Inst.m_IsDialogueSign = false;
		CameraController.Inst.InitSet();
		UIs.CloseAll();
		CoroutineMgr.StartCoroutineEx(Main.ToLogin());

		MonoSingleton<ClientSocket>.Inst.ClearSaveCommand();
		BattleManager.ClearSaveCommand(null);
	}

	/// <summary>
	/// Changes to stage 0, zone 0, activity 0 and waits until the stage is no longer Loading.
	/// </summary>
	public static IEnumerator Restart()
	{
		Singleton<Stage>.Inst.ChangeStage(0, 0, 0);

		while (Singleton<Stage>.Inst.state == EStageState.Loading)
		{

			yield return null;
		}
	}

	/// <summary>
	/// Unlike the other callbacks, this one closes the box for every result before acting.
	/// </summary>
	public static void QuitAppCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
	{
		UIs.CloseUI<UICheckBox>();

		switch (result)
		{
		case UICheckBox.ECheckResult.True:
			D.Log("-------離開遊戲--------");
			Application.Quit();
			break;

		case UICheckBox.ECheckResult.False:

			break;
		}
	}

	/// <summary>
	/// Closes the Facebook SDK waiting screen on any focus change.
	/// </summary>
	void OnApplicationFocus()
	{
		UIs.CloseUI<UIWaiting>(UIWaiting.EWaiting.FacebookSDK);
	}

	/// <summary>
	/// Notifications are scheduled only when pausing after login.
	/// </summary>
	void OnApplicationPause(bool iPause)
	{
		if (iPause)
		{
			if (state >= EScene.Login)
			{
				Notifications.SetNotificationsTime();
			}
		}
	}

	/// <summary>
	/// A download still running at quit has its resource list saved.
	/// </summary>
	void OnApplicationQuit()
	{
		if (RMSGlobal.m_IsDLing == true)
		{
			RMS.SaveDLResourcesList();
		}
	}
}
