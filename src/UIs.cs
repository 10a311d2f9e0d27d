/*
 * Keeps one UIController per UI, keyed by its type name, and opens, closes, loads and frees them.
 * Open loads a missing UI through a coroutine and finishes in AfterLoadUI, which hides the
 * previous entry of a back stack and shows the new one; Close pops that stack and reshows the new
 * top. Requests queued through OpenWaitUI, OpenTownUI and OpenPushUI are opened later by Update,
 * only while the UI named by currentWaitUI is neither visible nor loading. Non-static UIs are
 * tracked so that, once ten are tracked, the least recently opened hidden one not referenced by
 * any queue or stack is destroyed before another is added.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Holoville.HOTween;

public class UIs : MonoBehaviourEx
{
	/// <summary> The maximum ui number. </summary>
	private const byte MAX_UI_NUM = 10;

	public enum EAtlas:byte
	{
		Common,
		Item,
		Npc,
		Skill,
		Achievement,
		Emoji,
		Title,
	}

	public const float totalCount = 2f;
	public const float mainUICount = 8f;
	public const float battleUICount = 2f;

	public static UIs current;
	public UnityEngine.Camera m_Camera;
	public UILightController m_UILightController;
	public static UIFont battleNumber;

	private UIAtlas commonAtlas;
	private UIAtlas itemAtlas;
	private UIAtlas npcAtlas;
	private UIAtlas skillAtlas;
	private UIAtlas achieveAtlas;
	private UIAtlas emojiAtlas;
	private UIAtlas titleAtlas;

	private readonly float screenScale = Screen.width / 1024f;
	static	UIInfo uiInfo;

	public Font m_NotoSansHantFont;

	//小工具開關
	public bool m_IsUseGUI;
	//Test
	public bool m_ZalvoRaUse;

	#region Wait UI Queue

	public static string currentWaitUI = string.Empty;

	/// <summary>
	/// Update opens these before any town or push entry, and in any stage.
	/// </summary>
	private static Queue<UIInfo> waitUIQueue = new Queue<UIInfo>();
	/// <summary>
	/// Drained only while the stage is Town and no UIWaiting is visible.
	/// </summary>
	private static Queue<UIInfo> townUIQueue = new Queue<UIInfo>();
	/// <summary>
	/// Used as a stack: Update reopens the last entry without removing it, and ClosePushUI removes
	/// it only when it is the last entry.
	/// </summary>
	private static List<UIInfo> pushUIList = new List<UIInfo>();
	/// <summary>
	/// Back stack of UIs with havePrevious; the top entry is the one shown, and its saved
	/// parameters are reused when it is shown again after a Close.
	/// </summary>
	private static Stack<UIInfo> prevUIStack = new Stack<UIInfo>();
	public static int prevUIStackNum { get { return prevUIStack.Count; } }

	#endregion

	/// <summary>
	/// Compares by name only, so Contains on the queues, stack and lists matches an entry whatever
	/// its parameters.
	/// </summary>
	public struct UIInfo:IEquatable<UIInfo>
	{
		public UIInfo(string name , object[] paramList){
			this.name = name;
			this.paramList = paramList;
		}

		public string name;
		public object[] paramList;

		public bool Equals (UIInfo iOther){
			return name.Equals(iOther.name);
		}
	}

	private class ItemMessage
	{
		public string title;
		public RewardData[] rewards;
		public ItemMessage(string title, RewardData[] rewards)
		{
			this.title = title;
			this.rewards = rewards;
		}
	}

	/// <summary>
	/// Holds only loaded UIs; a name that is still loading sits in onLoadingUIList instead.
	/// </summary>
	private static Dictionary<string, UIController> uiDictionary = new Dictionary<string, UIController>();
	private static float uiScale = -1f;

	public static float scale
	{
		get
		{
			// Computed once and cached, so later resolution changes are not picked up. It divides
			// the first UIRoot's manualWidth (or the screen width when no root exists) by
			// Screen.width: 1280 on a 1920-pixel-wide screen gives about 0.667.
			if (uiScale < 0f)
			{
				float screenWidth = UIRoot.list.Count > 0 ? UIRoot.list[0].manualWidth : Screen.width;
				float screenHeight = Screen.width;
				uiScale = screenWidth / screenHeight;
			}
			return uiScale;
		}
	}

	private void Awake()
	{
		current = this;
		m_UILightController = this.GetComponent<UILightController>("UILight");
		UnityEngine.Object.DontDestroyOnLoad(gameObject);

		m_NotoSansHantFont = Resources.Load("Font/NotoSansHant-Medium") as Font;
		m_IsUseGUI = false;

		m_ZalvoRaUse = false;
	}

	private void Update ()
	{
		if (Input.touchCount > 0)
		{
			for (int i = 0; i < Input.touchCount; ++i)
			{
				if (Input.GetTouch(i).phase != TouchPhase.Began)
				{
					continue;
				}
			}
		}
		else if (Input.GetMouseButtonDown(0)) { }

		// An empty currentWaitUI is neither visible nor loading, so with nothing current this
		// branch runs every frame and picks the next request.
		if(Visible(currentWaitUI) == false && onLoadingUIList.Contains(currentWaitUI) == false)
		{
			currentWaitUI = string.Empty;

			if(waitUIQueue.Count > 0)
			{
				var waitUI = waitUIQueue.Dequeue();
				currentWaitUI = waitUI.name;
				Open(waitUI.name, waitUI.paramList);
			}

			else if(Visible<UIWaiting>() == false)
			{
				// With no wait request pending, both blocks below can run in one frame; if both
				// have entries, both UIs are opened and currentWaitUI ends up naming the push
				// entry.
				if(Singleton<Stage>.Inst.kind == EStage.Town)
				{ 
					if(townUIQueue.Count > 0)
					{
						// A town entry becomes the current name here and is opened.
						uiInfo = townUIQueue.Dequeue();
						currentWaitUI = uiInfo.name;
						Open(uiInfo.name, uiInfo.paramList);
					}
				}

				if(Singleton<Stage>.Inst.kind == EStage.Town)
				{ 
					if(pushUIList.Count > 0)
					{
						// The entry is read, not removed, so it stays in the list until CloseUI
						// for that type calls ClosePushUI.
						var pushUI = pushUIList[pushUIList.Count - 1];
						currentWaitUI = pushUI.name;
						Open(pushUI.name, pushUI.paramList);
					}
				}
			}
		}
	}

	/// <summary>
	/// Writes into the current instance, so Awake must have run first.
	/// </summary>
	public static void SetAtlas(EAtlas kind, UIAtlas atlas)
	{
		switch (kind)
		{
		case EAtlas.Common:
			current.commonAtlas = atlas;
			break;
		case EAtlas.Item:
			current.itemAtlas = atlas;
			break;
		case EAtlas.Npc:
			current.npcAtlas = atlas;
			break;
		case EAtlas.Skill:
			current.skillAtlas = atlas;
			break;
		case EAtlas.Title:
			current.titleAtlas = atlas;
			break;
		case EAtlas.Achievement:
			current.achieveAtlas = atlas;
			break;
		case EAtlas.Emoji:
			current.emojiAtlas = atlas;
			break;
		}
	}

	public static UIAtlas GetAtlas(EAtlas kind)
	{
		// Returns null before any instance has woken up.
		if (!current)
		{
			return null;
		}

		switch (kind)
		{
		case EAtlas.Common:
			return current.commonAtlas;
		case EAtlas.Item:
			return current.itemAtlas;
		case EAtlas.Npc:
			return current.npcAtlas;
		case EAtlas.Skill:
			return current.skillAtlas;
		case EAtlas.Title:
			return current.titleAtlas;
		case EAtlas.Achievement:
			return current.achieveAtlas;
		case EAtlas.Emoji:
			return current.emojiAtlas;
		default:
			return null;
		}
	}

	public static T GetUI<T>()
	{
		// The key is Type.ToString(), the full type name, which must match the name the UI was
		// registered under in LoadUI.
		UIController ui = GetUI(typeof(T).ToString());
		if(ui != null)
			return (T)Convert.ChangeType(ui, typeof(T));
		return default(T);
	}

	public static UIController GetUIByType(Type iType)
	{
		return GetUI(iType.ToString());
	}

	public static UIController GetUIByName(string uiName)
	{
		return GetUI(uiName);
	}

	private static UIController GetUI(string uiName)
	{
		return uiDictionary.ContainsKey(uiName) ? uiDictionary[uiName] : null;
	}

	public static bool Visible<T>()
	{
		return Visible(typeof(T).ToString());
	}

	public static bool Visible(string uiName)
	{
		// Reports the GameObject's own active flag, and false for a UI that isn't loaded yet.
		return uiDictionary.ContainsKey(uiName) ? uiDictionary[uiName].gameObject.activeSelf : false;
	}

	/// <summary> Open a UI. </summary>
	/// <param name="iParamList"> parameter list. </param>
	public static void OpenUI(Type iType, params object[] iParamList)
	{
		Open(iType.ToString(), iParamList);
	}

	public static void OpenUI<T>(params object[] paramList)
	{
		Open(typeof(T).ToString(), paramList);
	}

	private static List<UIInfo> limitUINum = new List<UIInfo>();
	private static List<string> onLoadingUIList = new List<string>();

	private static void Open(string uiName, object[] paramList)
	{
		D.Log("Open " + uiName);

		if (uiDictionary.ContainsKey(uiName) == false)
		{
			// A second request for a UI that is still loading is dropped along with its
			// parameters; only the first request's parameters reach AfterLoadUI.
			if (onLoadingUIList.Exists((string Item) =>
				{
					return Item == uiName;
				}))
				return;

			onLoadingUIList.Add(uiName);
			CoroutineMgr.StartCoroutineEx(LoadUI(uiName, paramList, AfterLoadUI));
			return;
		}

		AfterLoadUI(uiName, paramList);
	}

	private static void AfterLoadUI(string uiName, object[] paramList)
	{
		UIController ui = uiDictionary[uiName];
		// A UI that refuses to open is still tracked for eviction, with openTime set to the
		// minimum so that it sorts first among the eviction candidates.
		if (!ui.CanOpenUI(paramList))
		{
			if (ui.isStaticInScene == false && limitUINum.Exists((UIInfo Item) =>
				{
					return Item.name == uiName;
				}) == false)
			{
				ui.openTime = DateTime.MinValue;
				limitUINum.Add(new UIInfo(uiName, paramList));
			}
			return;
		}

		// For back-stack UIs the previous top is hidden before the new one is pushed; asking again
		// for the UI already on top returns without reshowing it.
		if (ui.havePrevious)
		{
			if (prevUIStack.Count > 0)
			{
				UIController prevUI = GetUI(prevUIStack.Peek().name);
				if (prevUI)
				{
					if (prevUI == ui) { return; }
					prevUI.SetVisible(false);
				}
			}
			prevUIStack.Push(new UIInfo(uiName, paramList));
		}

		ui.SetVisible(true, false, paramList);

		CheckAndAddToLimitUIList(new UIInfo(uiName, paramList));
	}


	private static void CheckAndAddToLimitUIList(UIInfo iUIInfo)
	{
		UIController ui = uiDictionary[iUIInfo.name];
		// Static scene UIs and names already tracked are skipped, so each name appears at most
		// once in limitUINum.
		if (ui.isStaticInScene == false && limitUINum.Exists((UIInfo Item) =>
			{
				return Item.name == iUIInfo.name;
			}) == false)
		{
			bool check = true;
			while (check == true)
			{
				check = false;
				// Each pass evicts one UI, then loops to check the count again. If every tracked
				// UI is visible or referenced by the back stack, a queue or the push list, nothing
				// is evicted and the new entry is still added, so the count can exceed ten.
				if (limitUINum.Count >= MAX_UI_NUM)
				{
					// Sorts oldest openTime first, so the least recently opened hidden UI is
					// destroyed first. With ten entries, evicting one leaves nine, and adding the
					// new one makes ten again.
					limitUINum.Sort(delegate(UIInfo x,UIInfo y)
						{
							return uiDictionary[x.name].openTime.CompareTo(uiDictionary[y.name].openTime);
						});

					for (int i = 0; i < limitUINum.Count; ++i)
					{
						if (prevUIStack.Contains(limitUINum[i]))
							continue; 

						if (waitUIQueue.Contains(limitUINum[i]))
							continue; 

						if (townUIQueue.Contains(limitUINum[i]))
							continue; 

						if (pushUIList.Contains(limitUINum[i]))
							continue; 
					
						var n = uiDictionary[limitUINum[i].name];
						if (n.gameObject.activeSelf)
						{
							continue;
						}

						Destroy(n.gameObject);
						uiDictionary.Remove(limitUINum[i].name);
						limitUINum.RemoveAt(i);
						check = true;
						break;
					}
				}
			}

			limitUINum.Add(iUIInfo);
		}
	}



	public static void ClearUIStack(Type iType)
	{
		ClearUIStack(iType.ToString());
	}

	public static void AddUIStack(Type iType)
	{
		// Pushes a back-stack entry with no parameters, without showing or hiding any UI.
		prevUIStack.Push(new UIInfo(iType.ToString(), new object[0]));
	}

	public static void ClearUIStack(string uiName = "")
	{
		if (string.IsNullOrEmpty(uiName) == true)
		{
			prevUIStack.Clear();
		}
		else
		{
			// Pops down to and including the first entry with that name. With a stack A, B, C (C
			// on top), clearing B leaves only A. A name that isn't found leaves the stack as it
			// was, because the popped entries are pushed back in reverse, restoring A, B, C.
			Stack<UIInfo> tempUiNames = new Stack<UIInfo>();
			bool find = false;
			while (prevUIStack.Count > 0)
			{
				var temp = prevUIStack.Pop();
				tempUiNames.Push(temp);
				if (string.Equals(temp.name, uiName) == true)
				{
					find = true;
					break;
				}
			}
			if (find == false)
			{
				while (tempUiNames.Count > 0)
				{
					prevUIStack.Push(tempUiNames.Pop());
				}
			}
		}
	}

	public static void CloseAll()
	{
		// Empties the back stack and the wait queue and clears currentWaitUI; the town queue and
		// push list keep their entries.
		ClearUIStack(string.Empty);
		ClearWaitUI();
		foreach (string key in uiDictionary.Keys)
		{
			if (!uiDictionary[key].isVisible)
			{
				continue;
			}
			if (key.Equals(typeof(UIMessage).ToString()))
				continue;

			uiDictionary[key].SetVisible(false, false, null);
		}
	}

	public static void CloseUI(Type iType, params object[] iParamList)
	{
		Close(iType.ToString(), iParamList);
		// ClosePushUI drops the push entry only when it is the last one, which stops Update from
		// reopening it.
		ClosePushUI(iType);
	}

	public static void CloseUI<T>(params object[] paramList)
	{
		Close(typeof(T).ToString(), paramList);
		ClosePushUI<T>();
	}

	private static void Close(string uiName, object[] paramList)
	{
		D.Log("Close " + uiName);

		if (uiDictionary.ContainsKey(uiName) == false)
			return;

		UIController ui = uiDictionary[uiName];

		// The stack is popped only when this UI is its top; otherwise the stack is unchanged.
		if (ui.havePrevious && prevUIStack.Count > 0)
		{
			if (string.Equals(prevUIStack.Peek().name, uiName) == true)
			{
				prevUIStack.Pop();
			}
		}

		uiDictionary[uiName].SetVisible(false, false, paramList);

		// Then the top entry, if any, is shown again with the parameters saved when it was pushed.
		// Closing B from a stack A, B pops B and reshows A.
		if (ui.havePrevious && prevUIStack.Count > 0)
		{
			UIController prevUI = GetUI(prevUIStack.Peek().name);
			if (prevUI)
			{
				prevUI.SetVisible(true, true, prevUIStack.Peek().paramList);
			}
		}
	}

	/// <summary>
	/// Description:將所有ui設成alpha的透明度
	/// </summary>
	/// <param name="exception">不設定透明度的例外ui</param>
	public static string[] SetAllVisibleUITransparent(float alpha, string[] exception = null)
	{
		// Returns the names whose panel alpha was changed, for passing back to SetAllAlphaOpaque.
		// Exception names must equal the full registry key.
		List<string> sotrageUIList = new List<string> ();
		foreach (string key in uiDictionary.Keys)
		{
			if (uiDictionary[key].isVisible)
			{
				if (exception != null)
				{
					bool find = false;
					foreach (string temp in exception)
					{
						if (string.Equals(key, temp) == true)
						{
							find = true;
							break;
						}
					}
					if (find == true)
					{
						continue;
					}
				}
				//有些window為空，只有管理功能
				var panel = uiDictionary[key].gameObject.GetComponent<UIPanel>();
				if (panel)
				{
					sotrageUIList.Add (key);
					panel.alpha = alpha;
				}
			}
		}
		return sotrageUIList.ToArray ();
	}

	public static void SetAllAlphaOpaque(string[] nameAy = null)
	{
		//Set the storage UI back to not transparent
		if (nameAy != null && nameAy.Length > 0) {
			foreach (string str in nameAy)
			{
				if (uiDictionary.ContainsKey(str))
				{			
					var panel = uiDictionary[str].gameObject.GetComponent<UIPanel>();
					if (panel)
					{
						panel.alpha = 1.0f;
					}
				}
			}
		}
		//Set all UI back to not transparent
		else
		{
			// A null or empty array resets every visible UI, so an empty result from
			// SetAllVisibleUITransparent also restores all visible panels.
			foreach (string key in uiDictionary.Keys)
			{
				if (uiDictionary[key].isVisible)
				{				
					var panel = uiDictionary[key].gameObject.GetComponent<UIPanel>();
					if (panel)
					{
						panel.alpha = 1.0f;
					}
				}
			}
		}
	}

	public static bool CheckHaveOpenUI(string[] exception = null)
	{
		// Returns true as soon as one visible UI is found whose name isn't in the exceptions; with
		// a null list, any visible UI counts.
		bool find = false;
		foreach (string key in uiDictionary.Keys)
		{
			if (uiDictionary[key].isVisible)
			{
				if (exception == null)
				{
					return true;
				}
				else
				{
					find = false;
					foreach (string temp in exception)
					{
						if (string.Equals(key, temp) == true)
						{
							find = true;
						}
					}
					if (find == false)
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	public static bool CheckHaveWaitUI()
	{
		// Only the back stack is checked; the wait queue, town queue and push list are not.
		return prevUIStack.Count > 0;
	}

	#region ui load
	/// <summary> The loaded number. </summary>
	public static float loadedCount = 0f;

	/// <summary>
	/// Starts the load without a completion callback; the result shows only through uiDictionary
	/// and loadedCount.
	/// </summary>
	private static IEnumerator LoadUI<T>(bool fromLocal = false)
	{
		return LoadUI(typeof(T).ToString(), fromLocal);
	}

	private static IEnumerator LoadUI(string uiName, object[] paramList, Action<string, object[]> endLoad)
	{
		D.Log("-----------------" + uiName + "-------------");
		yield return LoadUI(uiName, false);
		if (endLoad != null)
			endLoad(uiName, paramList);
	}

	private static IEnumerator LoadUI(string uiName, bool fromLocal = false)
	{
		D.Log("-----------------" + uiName + "-------------");
		if (UIRoot.list.Count <= 0) 
			yield break;

		// The prefab name replaces the first two characters of the UI name with UI_, so UIHUD
		// loads UI_HUD. Names shorter than two characters make Remove throw.
		RMSUnityObject tempObject = new RMSUnityObject();
		// Remove the "UI" prefix because we are going to replce it with "UI_"
		string prefabName = "UI_" + uiName.Remove(0, 2);

		if (fromLocal)
		{
			tempObject.data = Resources.Load("LocalUI/" + prefabName);
		}
		else
		{
			yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>(prefabName, tempObject)).coroutine;
		}
		// Counted whether or not the asset was found, so StartLoad's wait ends even when a UI
		// fails to load. Every load through this method counts, including loads started by Open.
		loadedCount++;

		if (tempObject.data != null)
		{
			GameObject uiObject = Instantiate(tempObject.data) as GameObject;
			if (uiObject != null)
			{
				uiObject.name = uiName;
				uiObject.transform.parent = UIRoot.list[0].transform;
				// The component is looked up by the same name string, so the type name, prefab and
				// component must agree for the UI to be registered. Otherwise the name stays in
				// onLoadingUIList and later Open calls for it return early.
				UIController uiController = (UIController)uiObject.GetComponent(uiName);
				if (uiController != null)
				{
					uiController.CompleteLoad(!fromLocal);
					uiDictionary.Add(uiName, uiController);
					onLoadingUIList.Remove(uiName);
				}
			}
			else
			{
				D.LogWarning(uiName + " Instantiate Fail !!");
			}
		}
		else
		{
			D.LogWarning(uiName + " Resource Not Found !!");
		}
	}


	/// <summary>
	/// Loads the named asset and only warns when it is missing; the loaded object is not kept here.
	/// </summary>
	private static IEnumerator LoadAtlasTexture(string AtlasName, bool fromLocal = false)
	{
		if (UIRoot.list.Count <= 0) 
			yield break;

		RMSUnityObject tempObject = new RMSUnityObject();

		string prefabName = AtlasName;

		if (fromLocal)
		{
			tempObject.data = Resources.Load("LocalUI/" + prefabName);
		}
		else
		{
			yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<GameObject>(prefabName, tempObject)).coroutine;
		}

		if (tempObject.data == null)
		{
			D.LogWarning(AtlasName + " Resource Not Found !!");
		}
	}

	#endregion

	#region CenterMessage
	/// <summary>
	/// These message helpers do nothing while UIMessage isn't loaded.
	/// </summary>
	public static void AddCenterMessage(string iStr, bool iIsSelf = false)
	{
		var ui = GetUI<UIMessage>();
		if (ui != null)
		{
			if(iIsSelf)
			{
				ui.SelfCenterStr = iStr;
			}
			else
			{
				ui.CenterStr = iStr;
			}
		}
	}
	#endregion

	#region topSysMessage
	public static void AddTopSysMessage(string iStr, UIMessage.ETopMsgType iType = UIMessage.ETopMsgType.System)
	{
		var ui = GetUI<UIMessage>();
		if (ui != null)
		{
			ui.ShowTopSysMessage(iStr, iType);
		}
	}
	#endregion

	#region danMu
	//Dan Mu
	public static void AddDanMu(string iStr)
	{
		var ui = GetUI<UIMessage>();
		if (ui != null)
		{
			ui.AddDanMu(iStr);
		}
	}
	#endregion

	#region CameraEffect
	private static bool IsInActivity()
	{
		if (Visible("UIActivity_Feast") || Visible("UIActivity_OOXX"))
			return true;
		return false;
	}

	public static void ShowFullScreenEmit(Color color, float duration, Holoville.HOTween.EaseType frontEase = Holoville.HOTween.EaseType.Linear, Holoville.HOTween.EaseType backEase = Holoville.HOTween.EaseType.Linear)
	{
		// Does nothing while UICameraEffect isn't loaded.
		var ui = GetUI<UICameraEffect>();
		if (ui != null)
		{
			ui.StartEmitColor(color,duration,frontEase,backEase);
		}
	}

	public static void ShowFullScreenColor(Color color, float duration, Holoville.HOTween.EaseType frontEase = Holoville.HOTween.EaseType.Linear, Holoville.HOTween.EaseType backEase = Holoville.HOTween.EaseType.Linear)
	{
		var ui = GetUI<UICameraEffect>();
		if (ui != null)
		{
			ui.StartColor(color,duration,frontEase,backEase);
		}
	}
	#endregion

	public static void OpenPushUI<T>(params object[] paramList)
	{
		// Only records the request; Update opens it later while the stage is Town.
		pushUIList.Add(new UIInfo(typeof(T).ToString(), paramList));
	}

	public static void ClosePushUI(Type iType)
	{
		if(pushUIList.Count > 0)
		{
			if(pushUIList[pushUIList.Count-1].name == iType.ToString())
			{		
				pushUIList.RemoveAt(pushUIList.Count-1);
			}				
		}
	}

	public static void ClosePushUI<T>(params object[] paramList)
	{
		if(pushUIList.Count > 0)
		{
			if(pushUIList[pushUIList.Count-1].name == typeof(T).ToString())
			{		
				pushUIList.RemoveAt(pushUIList.Count-1);
			}				
		}
	}

	public static void OpenTownUI<T>(params object[] paramList)
	{
		// Only records the request; Update dequeues and opens it while the stage is Town and no
		// UIWaiting is visible.
		townUIQueue.Enqueue(new UIInfo(typeof(T).ToString(), paramList));
	}

	public static void OpenWaitUI<T>(params object[] paramList)
	{
		// Update opens this once currentWaitUI is neither visible nor loading, in any stage.
		waitUIQueue.Enqueue(new UIInfo(typeof(T).ToString(), paramList));
	}

	public static void ClearWaitUI()
	{
		// Clears only the wait queue and the current name; a UI already opened from the queue
		// stays open.
		waitUIQueue.Clear();
		currentWaitUI = string.Empty;
	}

	public static float loadProgress
	{
		get{
			// With totalCount at 2, one finished load reports 0.5; loads started outside StartLoad
			// also raise loadedCount and can push the ratio above 1.
			return loadedCount/totalCount;
		}
	}
#region 载入储存
public static  IEnumerator StartLoad()
	{
		// Resets the counter that loadProgress divides by totalCount, which is 2 for the two UIs
		// this routine waits for.
		loadedCount = 0f;
		
		UnloadDownloadUI();

		// The atlas loads and the font load are started without waiting; only the tumb load is
		// awaited before the two UIs are requested.
		for (int i = 0; i < Consts.NGUIAtlasName.Length; i++)
		{
			RMS.AddRMSLock(Consts.NGUIAtlasName[i]);
			CoroutineMgr.StartCoroutineEx(LoadAtlasTexture(Consts.NGUIAtlasName[i]));
		}
		RMS.AddRMSLock("NotoSansHant");
		CoroutineMgr.StartCoroutineEx(LoadAtlasTexture("NotoSansHant", true));

		RMS.AddRMSLock("tumb");
		yield return CoroutineMgr.StartCoroutineEx(LoadAtlasTexture("tumb")).coroutine;

		CoroutineMgr.StartCoroutineEx(LoadUI<UIHUD>());
		CoroutineMgr.StartCoroutineEx(LoadUI<UIFrame>());

		// Ends once both UI loads have counted.
		while (loadedCount < totalCount)
			yield return null;
	}

	public static void LoadLocalUI()
	{
		// Loads five UIs from Resources without waiting for them; each load also raises
		// loadedCount.
		CoroutineMgr.StartCoroutineEx(LoadUI<UIWaiting>(true));
		CoroutineMgr.StartCoroutineEx(LoadUI<UICheckBox>(true));
		CoroutineMgr.StartCoroutineEx(LoadUI<UILogin>(true));
		CoroutineMgr.StartCoroutineEx(LoadUI<UIDLAssetsBundle>(true));
		CoroutineMgr.StartCoroutineEx(LoadUI<UIDLBox>(true));
	}

	public static void UnloadDownloadUI()
	{
		// Keys are copied first because removing from the dictionary while enumerating its Keys
		// would throw.
		string[] keys = new string[uiDictionary.Count];
		uiDictionary.Keys.CopyTo(keys, 0);
		UIController value;
		for (int i = 0; i < keys.Length; i++)
		{
			if (!uiDictionary.TryGetValue(keys[i], out value))
				continue;

			// Only UIs flagged isDownload are destroyed; they are also dropped from the eviction
			// list so that no name is left there without a dictionary entry.
			if (!value.isDownload)
				continue;
			Destroy(value.gameObject);
			uiDictionary.Remove(keys[i]);
			limitUINum.RemoveAll(info => info.name == keys[i]);
		}

	}
	#endregion
	#region Free
	public static void FreeUI(Type iType)
	{
		FreeUI(iType.ToString()); 
	}

	public static void FreeUI<T>()
	{
		FreeUI(typeof(T).ToString()); 
	}

	public static void FreeUI(string uiNames)
	{
		if (uiDictionary.ContainsKey(uiNames))
		{
			UIController ui;
			uiDictionary.TryGetValue(uiNames, out ui);
			Destroy(ui.gameObject);
			uiDictionary.Remove (uiNames);

			// Only the first match is removed, which is enough because CheckAndAddToLimitUIList
			// keeps each name once.
			for (int i = 0; i < limitUINum.Count; ++i)
			{
				if (limitUINum [i].name == uiNames) {
					limitUINum.RemoveAt (i);
					break;
				}
			}
		}

		else
		{		
			return;
		}

	}
	#endregion


	public void OpenPropsHint(GameObject iObj, int iItemID)
	{	
		// Picks the hint window by the item's props type and closes it before opening, so an open
		// hint is replaced with the new item's parameters. A lucky bag also closes the equip and
		// item hints, and any other type opens nothing.
		var cmd = ItemUtil.GetPropsType(iItemID);
		switch (cmd) 
		{
		case EPropsHintType.LuckyBag:
			CloseUI<UIPropsEquip>();
			CloseUI<UIPropsItem> ();
			CloseUI<UIPropsFudai>();
			OpenUI<UIPropsFudai>(false, iObj, iItemID);
			break;
		case EPropsHintType.Equip:
			CloseUI<UIPropsEquip> ();
			OpenUI<UIPropsEquip> (iObj, iItemID);
			break;
		case EPropsHintType.Item:
			CloseUI<UIPropsItem> ();
			OpenUI<UIPropsItem>(iObj, iItemID);
			break;
		}	
	}
}
