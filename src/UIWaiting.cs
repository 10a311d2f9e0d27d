/*
 * Runs a loading and waiting overlay that can be opened for several reasons at once and stays up
 * until all of them are closed. OnOpenUI records the reason in a set and switches between a
 * spinner mask and a progress mask. Update then polls the progress source or timers for the
 * current reason each frame. OnCloseUI removes one reason and only closes the UI once the set is
 * empty; otherwise it picks a remaining reason, preferring Protocol. The same panel holds a
 * three-tab proclamation view, a music toggle and randomly chosen background textures.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class UIWaiting : UIController
{
	/// <summary>
	/// Number of tab buttons InitBtn collects; index i in m_WaitingList pairs with section i of
	/// m_StrAy in the tab click handlers.
	/// </summary>
	private const int m_BtnCount = 3;

	public enum EWaiting
	{
		None = 0,
		Data,
		Protocol,
		Stage,
		Connect,
		AllowLogin,
		ExternalSDK,
		FacebookSDK,
		IxmetorURL,
		ForceClose,
		LoadUI,
		DelayLoadUI
	}

	public GameObject	m_WaitMask = null;
	public UISprite		m_Spr_Wait = null;
	
	public GameObject	m_ProgressMask = null;
	public UISprite		m_Sprite_Background2 = null;
	
	public UILabel		m_Lab_LoadingTips = null;
	public UIProgressBar m_ProgressBar_Loading = null;
	public UILabel		m_Lab_LoadingInfo = null;

	public GameObject	m_ProclamationUI = null;
	public GameObject	m_Btn_GameProclamation = null;
	public UILabel		m_Lab_GameProclamation = null;
	public GameObject	m_Btn_Activities = null;
	public UILabel		m_Lab_Activities = null;
	public GameObject	m_Btn_Explain = null;
	public UILabel		m_Lab_Explain = null;
	public GameObject	m_Btn_Voice_Contral = null;
	public UISprite     m_Spr_Voice = null;
	public GameObject	m_Btn_Proclamation = null;
	public UILabel		m_Lab_Proclamation = null;
	public GameObject	m_ScrollView = null;
	public UILabel		m_Lab_ScrollView = null;
	public GameObject	m_Btn_Close = null;

	/// <summary>
	/// m_IsInit limits InitTexture to one load pair. m_IsText, set by LoadTextWord, enables tip
	/// cycling in Mask_OnClick. m_Login, set by a Connect or AllowLogin opening, makes the next
	/// Stage opening keep the current guidance image.
	/// </summary>
	private bool					m_IsInit = false;
	private bool					m_IsBtnInit = false;
	private bool					IsProclamationShow = false;
	private bool					m_IsText = false;
	private bool					m_Login = false;
	List<GameObject> 		m_WaitingList = new List<GameObject>();
	/// <summary>
	/// Every waiting reason currently open; a reason opened twice is stored once, so one close
	/// removes it.
	/// </summary>
	HashSet<EWaiting>		m_HashSetWaiting = new HashSet<EWaiting>();
	string 					m_Str_Word;
	string [] 				m_StrAy;
	public SpringPanel      springPanel;
	private Color           m_Color;

	EGameState				lastGameState = EGameState.None;
	EWaiting				waitingKind = EWaiting.Data;
	/// <summary>
	/// Request identifiers stored when a Protocol wait opens; a Protocol close must carry the same
	/// pair to count.
	/// </summary>
	byte					msgNo;
	byte					subNo;

	/// <summary>
	/// OnOpenUI sets this to -1 so the first polled value always differs and the label refreshes on
	/// the first frame.
	/// </summary>
	float					latestProgress = 0f;
	float					currentProgress = 0f;
	/// <summary>
	/// Absolute Time.time deadlines; a value of 0 means the timer is not armed.
	/// </summary>
	float					showWaitTime = 0f;
	float					disconnectTime = 0f;
	float					loadingTime = 0f;
	public GameObject 		m_BackGround;
	public UITexture   		m_GuidanceTexture1 = null;
	public UITexture   		m_GuidanceTexture2 = null;
	int lastBeautyIndex = -1;
	public EWaiting kind{ get{ return waitingKind; } }

	void  Update()
	{
		switch (waitingKind)
		{
			// 資料下載圖 
			case EWaiting.Data:
				switch (Main.Loadstate)
				{
					case EGameState.LoadAssets:
						// During asset loading the label and bar come from RMSGlobal's per-file
						// values. If both the checking and downloading flags are set, the download
						// text wins because it is written last.
						currentProgress = RMS.loadProgress;
						
						if (latestProgress != currentProgress){
							latestProgress = currentProgress;
						}
						
						if (RMSGlobal.m_IsRMSCheck)
						{
							m_Lab_LoadingInfo.text =  "檢查資源中…" + " " + RMSGlobal.m_CurFileProgressStr;
							m_ProgressBar_Loading.value = RMSGlobal.m_CurFilePercent;
						}
						
						if (RMSGlobal.m_IsDLing)
						{
							m_Lab_LoadingInfo.text =  RMS.loadText + " " + RMSGlobal.m_CurFileProgressStr;
							m_ProgressBar_Loading.value = RMSGlobal.m_CurFilePercent;
						}
						break;
					case EGameState.LoadData:
						currentProgress = Data.Inst.loadProgress;
						if (latestProgress != currentProgress){
							// Data loading fills only the first quarter of the bar. Example:
							// progress 0.6 gives a bar value of 0.15 and a label of about 15%.
							m_Lab_LoadingInfo.text = Text.Get(2024) + "-Data" + " " + Mathf.Clamp(currentProgress * 0.25f, 0, 0.5f).ToString("P0");
							m_ProgressBar_Loading.value = currentProgress * 0.25f;
							latestProgress = currentProgress;
						}
						break;
					case EGameState.LoadUI:
						currentProgress = UIs.loadProgress;
						if (latestProgress != currentProgress){
							// UI loading fills the remaining three quarters. Example: progress 0.5
							// gives 0.25 + 0.375 = 0.625, a label of about 62.5%.
							m_Lab_LoadingInfo.text = Text.Get(2024) + "-LoadUI" + " " + Mathf.Clamp(0.25f + currentProgress * 0.75f, 0, 1).ToString("P0");
							m_ProgressBar_Loading.value = 0.25f + currentProgress * 0.75f;
							latestProgress = currentProgress;
						}
						break;
				}
				lastGameState = Main.Loadstate;
				break;

			// 關卡進入
			case EWaiting.Stage:
				currentProgress = PlantController.loadProgress;
				
				if (latestProgress != currentProgress){
					m_Lab_LoadingInfo.text =  Text.Get(2025) + "-Stage" + " " + currentProgress.ToString("P0");
					m_ProgressBar_Loading.value = currentProgress;
					latestProgress = currentProgress;
				}

				// The deadline is re-armed before the socket check, so at most one reconnect
				// attempt starts per 10 seconds while a stage loads.
				if(loadingTime>0 && Time.time>loadingTime)
				{
					loadingTime = Time.time + 10f;
					if(MonoSingleton<ClientSocket>.Inst.asyncState != ENetStatus.Connected)
					{
						CoroutineMgr.StartCoroutineEx(MonoSingleton<ClientSocket>.Inst.ConnectAfterSocketReset(true));
					}
				}
				break;

			// 轉盤圖 
			case EWaiting.Protocol:
			case EWaiting.Connect:
			case EWaiting.AllowLogin:
				// The spinner sprite appears only after 1 second, so short waits show just the
				// mask. disconnectTime is not cleared here, so after 15 seconds the disconnect box
				// is requested on every frame while this kind stays current.
				if (showWaitTime > 0 && Time.time > showWaitTime)
				{
					showWaitTime = 0;
					m_Spr_Wait.gameObject.SetActive(true);
				}

				if (disconnectTime > 0 && Time.time > disconnectTime)
				{
					MonoSingleton<ClientSocket>.Inst.OpenDisconnectChckBox(true);
				}

				break;
		}
	}

	protected override void OnLoadComplete()
	{
		// Splits the proclamation text only once, and only when the source array exists.
		if (m_StrAy == null && Data.Inst.FTP_Word != null) 
		{
			WordSplit();
		}

		// InitBtn appends three buttons to m_WaitingList on each call.
		InitBtn();
		base.OnLoadComplete();
	}
	
	protected override void OnOpenUI(bool callByPrevius, params object[] paramList)
	{
		// The voice sprite is visible when music is off, matching VoiceSetting_Onclick.
		if (Setting.Inst.musicEnable) {
			m_Spr_Voice.SetActive(false);
		}else{
			m_Spr_Voice.SetActive(true);
		}

		if (m_IsBtnInit == false) 
		{
			m_WaitingList[0].GetComponent<UIButton> ().normalSprite = "button_001_D";
			m_IsBtnInit = true;
		}
		m_Lab_ScrollView.collider.enabled = true;
		// The first parameter must be a boxed EWaiting; with no parameters the kind becomes None.
		waitingKind = paramList.Length >= 1 ? (EWaiting)paramList[0] : EWaiting.None;
		D.Log(waitingKind.ToString());
		latestProgress = -1;
		currentProgress = 0;
		if(!m_HashSetWaiting.Contains(waitingKind))
		{
			m_HashSetWaiting.Add(waitingKind);
			D.Log("Add = "+waitingKind.ToString());
		}
		// Resetting the progress to -1 and 0 here makes Update redraw on the first frame.
		m_Sprite_Background2.alpha = 0.038f;
		// update show
		switch (waitingKind)
		{
		case EWaiting.Data:
			m_WaitMask.SetActive(false);
			m_ProgressMask.SetActive(true);
			m_Lab_LoadingTips.text = "若少俠您是首次進入江湖所需下載的檔案量較大，請您耐心等待";
			m_Lab_LoadingInfo.gameObject.SetActive(true);
			m_Lab_LoadingInfo.text = "檢查資源中…";
			m_ProgressBar_Loading.gameObject.SetActive(true);
			m_ProgressBar_Loading.value = 0;
			break;


		case EWaiting.Stage:
			m_WaitMask.SetActive(false);
			m_ProgressMask.SetActive(true);

			m_ProclamationUI.SetActive(false);
			m_Btn_Voice_Contral.SetActive(false);
			m_Btn_Close.SetActive(false);
			m_Btn_Proclamation.SetActive(false);

			m_BackGround.SetActive(false);
			m_Lab_LoadingTips.transform.localPosition = new Vector3(0, -225, 0);
			m_ProgressBar_Loading.transform.localPosition = new Vector3(0, -200, 0);

			m_Sprite_Background2.SetActive(false);
			m_GuidanceTexture1.gameObject.SetActive(true);
			m_Color = m_GuidanceTexture1.color;
			m_GuidanceTexture1.color = new Color (m_Color.r, m_Color.g, m_Color.b, 1);


			m_Sprite_Background2.SetActive(false);

			// An optional second parameter supplies the tip. Otherwise a random text id is used,
			// from 440015 to 440034, since the integer Random.Range excludes its upper bound.
			string tips = paramList.Length >= 2 ? (string)paramList[1] : string.Empty;
			m_Lab_LoadingTips.text = string.IsNullOrEmpty(tips) ? Text.Get((uint)UnityEngine.Random.Range(440015, 440035)) : tips;
			m_Lab_LoadingInfo.text = string.Empty;
			// After a login-type wait, the image InitTexture loaded is shown as is. Otherwise
			// texture 1 takes texture 2's image, and texture 2 starts loading a fresh random
			// background for the next stage, so the new image never waits on a download.
			if(m_Login)
			{
				m_GuidanceTexture1.SetActive(true);
				m_Login=false;
			}else{
				m_GuidanceTexture1.mainTexture = m_GuidanceTexture2.mainTexture;

					string ran = GetRandomTextureName();
					TextureManager.Load(ran, new TextureManager.LoadEndCallback(Callback), m_GuidanceTexture2);
					m_ProgressBar_Loading.gameObject.SetActive(true);
					m_ProgressBar_Loading.value = 0;
			}
			// Arms the 10-second reconnect check that Update runs during Stage loading.
			loadingTime = Time.time + 10f;
			break;

		case EWaiting.Protocol:
			m_WaitMask.SetActive(true);
			m_Spr_Wait.gameObject.SetActive(false);
			m_ProgressMask.SetActive(false);
			
			showWaitTime = Time.time + 1f;
			disconnectTime = Time.time + 15f;
			
			// 是否需要確認訊息".
			msgNo = paramList.Length >= 2 ? (byte)paramList[1] : (byte)0;
			// Optional second and third parameters must be boxed bytes. OnCloseUI compares them
			// with the values passed to close the wait.
			subNo = paramList.Length >= 3 ? (byte)paramList[2] : (byte)0;
			break;

		case EWaiting.Connect:
		case EWaiting.AllowLogin:
			m_Login = true;
			m_WaitMask.SetActive(true);
			m_Spr_Wait.gameObject.SetActive(false);
			m_ProgressMask.SetActive(false);

			showWaitTime = Time.time + 1f;
			disconnectTime = Time.time + 15f;
			break;


		case EWaiting.LoadUI:
		case EWaiting.DelayLoadUI:
			m_WaitMask.SetActive(false);
			m_ProgressMask.SetActive(true);
			m_Spr_Wait.gameObject.SetActive(false);
			showWaitTime = Time.time + 1f;
			disconnectTime = Time.time + 15f;
			break;
		
		//外部SDK連接中
		case EWaiting.ExternalSDK:
			m_WaitMask.SetActive(true);
			m_ProgressMask.SetActive(false);
			m_Spr_Wait.gameObject.SetActive(true);
			break;

		//Facebook 連接中
		case EWaiting.FacebookSDK:
			m_WaitMask.SetActive(true);
			m_ProgressMask.SetActive(false);
			m_Spr_Wait.gameObject.SetActive(true);
			break;
		}
		base.OnOpenUI(callByPrevius, paramList);
	}


	/// <summary>
	/// Ignores calls whose parameter is not a UITexture. A failed load (null texture) retries with
	/// another random name into m_GuidanceTexture2. A successful load is assigned to the UITexture
	/// passed as the parameter.
	/// </summary>
	public void Callback(Texture texture, object parameter)
	{
		if(parameter==null)
			return;
		if(!(parameter is UITexture))
			return;
		if(texture==null)
		{
			string ran = GetRandomTextureName();
			TextureManager.Load(ran, new TextureManager.LoadEndCallback(Callback), m_GuidanceTexture2);
		}
		else
			(parameter as UITexture).mainTexture = texture;
	}


	public void Mask_OnClick()
	{		
		D.Log("Mask_OnClick");
		
		// Taps change the tip only while the tips label is visible, the kind is Data and
		// LoadTextWord has run.
		if (!m_Lab_LoadingTips.gameObject.activeInHierarchy)
			return;

		if (waitingKind == EWaiting.Data)
		{
			if (m_IsText == false) return;

			m_Lab_LoadingTips.text = Text.Get((uint)UnityEngine.Random.Range(440015, 440035));
		}
	}

	protected override bool OnCloseUI(params object[] paramList)
	{
		// A null parameter array refuses the close by returning false.
		if (paramList == null)
			return false;

		// 關閉等待訊息框.
		EWaiting wait = paramList.Length >= 1 ? (EWaiting)paramList[0] : EWaiting.None;
		
		switch (wait)
		{
		// If a Protocol wait is pending, a close with different identifiers returns before the set
		// is touched, so a reply to another request cannot dismiss it.
		case EWaiting.Protocol:
			if(m_HashSetWaiting.Contains(wait))
			{
				byte msg = paramList.Length >= 2 ? (byte)paramList[1] : (byte)0;
				byte sub = paramList.Length >= 3 ? (byte)paramList[2] : (byte)0;
				
				if (this.msgNo != msg || this.subNo != sub) return false;
			}
			break;
		}

		// ForceClose empties the set, so the count check below reaches the base close.
		if (wait == EWaiting.ForceClose)
		{
			m_HashSetWaiting.Clear();
		}
		
		if(m_HashSetWaiting.Contains(wait))
		{
			m_HashSetWaiting.Remove(wait);
			D.Log("Remove = "+wait.ToString());
		}

		// While other reasons remain, the UI stays open. Protocol takes priority; otherwise the
		// first enumerated reason is used, and HashSet enumeration order is not specified.
		// UpdateShow only toggles the masks.
		if (m_HashSetWaiting.Count != 0)
		{
			if (m_HashSetWaiting.Contains(EWaiting.Protocol))
			{
				waitingKind = EWaiting.Protocol;
			}else{
				foreach(var x in m_HashSetWaiting)
				{
					waitingKind = x;
					break;
				}
			}

			UpdateShow();

			return false;
		}else{
			waitingKind = EWaiting.None;
			return base.OnCloseUI(paramList);
		}
	}

	/// <summary>
	/// Highlights the clicked tab by matching GameObject names, shows the section with the same
	/// index, and resets the scroll view to the top through springPanel. Activities_OnClick and
	/// Explain_OnClick do the same.
	/// </summary>
	public void Proclamation_OnClick(GameObject iObj)
	{
		if (m_StrAy == null) 
			return;

		for (int i = 0; i < m_WaitingList.Count; i++) 
		{
			if (iObj.name == m_WaitingList[i].name) 
			{
				m_WaitingList[i].GetComponent<UIButton>().normalSprite = "button_001_D";
				m_WaitingList[i].GetComponent<UIButton>().hoverSprite = "button_001_D";
				m_Lab_ScrollView.text = m_StrAy[i];

			}else{
				m_WaitingList[i].GetComponent<UIButton>().normalSprite = "button_001_N";
				m_WaitingList[i].GetComponent<UIButton>().hoverSprite = "button_001_N";
			}
		}

		springPanel.target.y = 0;
		springPanel.enabled = true;
		m_Lab_ScrollView.collider.enabled = true;
	}
	
	public void Activities_OnClick(GameObject iObj)
	{
		if (m_StrAy == null) 
			return;
		
		for (int i = 0; i < m_WaitingList.Count; i++) 
		{
			if (iObj.name == m_WaitingList[i].name) 
			{
				m_WaitingList[i].GetComponent<UIButton>().normalSprite = "button_001_D";
				m_WaitingList[i].GetComponent<UIButton>().hoverSprite = "button_001_D";
				m_Lab_ScrollView.text = m_StrAy[i];
				
			}else{
				m_WaitingList[i].GetComponent<UIButton>().normalSprite = "button_001_N";
				m_WaitingList[i].GetComponent<UIButton>().hoverSprite = "button_001_N";
			}
		}

		springPanel.target.y = 0;
		springPanel.enabled = true;
		m_Lab_ScrollView.collider.enabled = true;
	}
	
	public void Explain_OnClick(GameObject iObj)
	{
		if (m_StrAy == null) 
			return;
		
		for (int i = 0; i < m_WaitingList.Count; i++) 
		{
			if (iObj.name == m_WaitingList[i].name) 
			{
				m_WaitingList[i].GetComponent<UIButton>().normalSprite = "button_001_D";
				m_WaitingList[i].GetComponent<UIButton>().hoverSprite = "button_001_D";
				m_Lab_ScrollView.text = m_StrAy[i];
				
			}else{
				m_WaitingList[i].GetComponent<UIButton>().normalSprite = "button_001_N";
				m_WaitingList[i].GetComponent<UIButton>().hoverSprite = "button_001_N";
			}
		}

		springPanel.target.y = 0;
		springPanel.enabled = true;
		m_Lab_ScrollView.collider.enabled = true;
	}

	/// <summary>
	/// Looks up the three named children in a fixed order: 0 Proclamation, 1 Activities, 2 Explain.
	/// This order sets which text section each tab shows.
	/// </summary>
	void InitBtn()
	{
		for (int i = 0; i < m_BtnCount; i++) 
		{
			GameObject obj;
			if (i == 0) {
				obj = m_ProclamationUI.FindChild ("Proclamation_Btn").gameObject;
			} else if (i == 1) {
				obj = m_ProclamationUI.FindChild ("Activities_Btn").gameObject;
			} else {
				obj = m_ProclamationUI.FindChild ("Explain_Btn").gameObject;
			}

			m_WaitingList.Add (obj);
		}
	}
	
	//語音開關
	public void VoiceSetting_Onclick()
	{
		// Flips the music setting and shows the mute sprite when music ends up off.
		if (Setting.Inst.musicEnable) 
		{
			Setting.Inst.musicEnable = !Setting.Inst.musicEnable;
			m_Spr_Voice.SetActive(true);
		}
		else
		{
			Setting.Inst.musicEnable = !Setting.Inst.musicEnable;
			m_Spr_Voice.SetActive(false);
		}
	}

	//公告顯示切換
	public void ShowAndUnshow_OnClick()
	{
		// With no UILogin open, clicks alternate between hiding the panel, which sets the flag to
		// true and shows a reopen button, and restoring it. When UILogin exists, the click closes
		// this UI.
		UILogin _lg = UIs.GetUI<UILogin> ();

		if (_lg == null && IsProclamationShow == false)
		{
			m_ProclamationUI.SetActive(false);
			m_Btn_Proclamation.SetActive(true);
			m_Btn_Close.SetActive(false);
			IsProclamationShow = true;

			return;
		}
		
		if (_lg == null && IsProclamationShow == true)
		{
			m_ProclamationUI.SetActive(true);
			m_Btn_Proclamation.SetActive(false);
			m_Btn_Close.SetActive(true);
			IsProclamationShow = false;

			return;
		}

		UIs.CloseUI<UIWaiting>();
	}

	public void WordSplit()
	{
		// The separator starts as a literal backslash followed by n, written escaped in the
		// source. It is then wrapped in the newline sequence Function.GetNewLineSymbol returns for
		// the text. Example: with "\n" the separator is newline, backslash, n, newline.
		// RemoveEmptyEntries drops blank pieces.
		string[] _StrAy = new string[]{"\\n"};
		string _Str_Word = Data.Inst.FTP_Word [1];

		if (_Str_Word == null)
			return;

		string _LineSymbol = Function.GetNewLineSymbol (_Str_Word);
		_StrAy [0] = _LineSymbol + _StrAy [0] + _LineSymbol;
		m_StrAy = _Str_Word.Split (_StrAy, StringSplitOptions.RemoveEmptyEntries);

		m_Lab_ScrollView.text = m_StrAy [0];

		return;
	}

	public void LoadTextWord()
	{
		m_IsText = true;
		m_Lab_GameProclamation.text = Text.Get(121);
		m_Lab_Activities.text = Text.Get(122);
		m_Lab_Explain.text = Text.Get(123);

		string _Str = Text.Get (121);
		// Drops the first two characters of text 121 for the collapsed button label; Substring
		// throws if the text is shorter than two characters.
		m_Lab_Proclamation.text = _Str.Substring(2);

		m_Lab_LoadingTips.text = Text.Get (125);

		return;
	}
	/// <summary>
	/// Only toggles the two masks for the current kind; labels, timers and textures are left as
	/// they were. Kinds not listed leave both masks unchanged.
	/// </summary>
	void UpdateShow(bool bInit = false)
	{
		switch (waitingKind)
		{
		case EWaiting.Data:
		case EWaiting.Stage:
		case EWaiting.AllowLogin:
			m_WaitMask.SetActive(false);
			m_ProgressMask.SetActive(true);
			break;
		case EWaiting.Protocol:
		case EWaiting.Connect:
		case EWaiting.ExternalSDK:
		case EWaiting.FacebookSDK:
			m_WaitMask.SetActive(true);
			m_ProgressMask.SetActive(false);
			break;
		case EWaiting.LoadUI:
		case EWaiting.DelayLoadUI:
			m_WaitMask.SetActive(false);
			m_ProgressMask.SetActive(true);
			break;
		}
	}


	/// <summary>
	/// Loads random images into both guidance textures once; Callback assigns each image when it
	/// arrives.
	/// </summary>
	public void InitTexture()
	{
		if(!m_IsInit)
		{
			m_IsInit = true;
			string r = GetRandomTextureName();
			TextureManager.Load(r, new TextureManager.LoadEndCallback(Callback), m_GuidanceTexture1);

			r = GetRandomTextureName();
			TextureManager.Load(r, new TextureManager.LoadEndCallback(Callback), m_GuidanceTexture2);
		}
	}

	string GetRandomTextureName()
	{
		// The integer Random.Range excludes its upper bound, so names run from BG_9901 to BG_9910.
		return string.Format("BG_{0}",UnityEngine.Random.Range(9901, 9911));
	}

	public void Get9001Texture()
	{
		// Loads the fixed first background straight into texture 1, without going through
		// Callback.
		TextureManager.Load(string.Format("BG_{0}",9901), m_GuidanceTexture1);
	}

}
