/*
 * Runs the login screen. It fills an account popup from Setting.Inst.accounts, shows server
 * choices through a scroll controller plus two last-used slots, and then writes the account kind,
 * credentials and login kind into Role.Inst before ClientSocket connects. OnLoadComplete wires the
 * scroll callbacks. OnOpenUI goes through UpdateUI and UpdateAccount, which branch to FirstLogin
 * when no account is saved and to AccountInData when one is. Both paths end in UpdateChoosed,
 * which resolves m_CurrentServer and makes it the only entry in ClientSocket's server list. The
 * static serverAccountData, keyed by server id, supplies the role name and level shown beside
 * servers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UILogin : UIController{
    
    #region Variable
    
	/// <summary>
	/// Holds cached widget references for one pooled scroll slot, so updates skip repeated
	/// FindChild lookups.
	/// </summary>
	private class ServerItem
	{
		public UIEventTrigger trigger_Server;
		public UILabel label_Name;
		public UILabel label_Level;
		public UILabel label_RoleName;
		public UISprite sprite_Full;
		public GameObject sprite_New;
	}

    public GameObject m_UILogin;
    public Transform m_UILoginAlpha;
	public UIPopupList m_PopupList_Account;
    public UISprite m_Spr_LoginKind;
	public UISprite m_Spr_ChooseAccount;
    public UILabel m_Lab_VerNum;
    public UILabel m_Lab_FBLogin;
    public UILabel m_Lab_QuickLogin;
    public UILabel m_Lab_ChangeAccount;
	public UILabel m_Lab_ChangeServer;

	public UISprite m_Spr_Quick;
	public UISprite m_Spr_Facebook;
    public UILabel m_Lab_Quick;
	public UILabel m_Lab_Facebook;
	public UIInput m_Inp_Account;
	public UIInput m_Inp_Password;
	public UISprite m_Spr_Voice;

	public GameObject m_ServerList;
	public UISprite m_Spr_ServerBG;
	public UIScrollView m_ScrollView_Server;
	public UIScrollController m_ScrollController;
	/// <summary>
	/// Laid out in the same line/item shape as the GameObject grid passed to
	/// ScrollController_OnInit.
	/// </summary>
	private ServerItem[,] m_ServerItems;

	private AccountData m_CurrentAccount;
	/// <summary>
	/// Id of the selected server; 0 when none is picked yet, which UpdateChoosed then replaces if 0
	/// is not in serverData.
	/// </summary>
	private ushort m_CurrentServer;

	public GameObject m_Login1;
	public GameObject m_Login2;
	public GameObject m_ServerList_Group;
	public UILabel m_Lab_ServerName;
    /// <summary>
    /// These five arrays each have two slots for the account's two most recent servers, filled by
    /// UpdateServerList.
    /// </summary>
    public UIEventTrigger[] m_Trigger_LastServer = new UIEventTrigger[2];
    public UILabel[] m_Lab_LastServerName = new UILabel[2];
    public UISprite[] m_Spr_LastServerCareer = new UISprite[2];
    public UILabel[] m_Lab_LastServerLevel = new UILabel[2];
    public UILabel[] m_Lab_LastServerRoleName = new UILabel[2];

	private ELoginType m_CurrentType;
	/// <summary>
	/// Once set by Account_OnDelete, UpdateAccount blanks the input fields instead of running
	/// FirstLogin when no accounts remain.
	/// </summary>
	private bool IsDeleteAccount;
    /// <summary>
    /// When true, picking a server in Server_OnClick logs straight in with the stored credentials;
    /// OnOpenUI clears it and ReOpenSeverList sets it.
    /// </summary>
    private bool IsReBackAccount;
	private bool m_Isopne;
    private bool m_IsProclamation = false;

    public UITexture m_TextureLogo = null;

    public bool m_IsPlayWhiteBG = true;
    public TweenColor m_BackgroundTweenColor;

    #region TW Login
    public GameObject m_TWLoginObj = null;
    public UIButton m_TWLoginBtn = null;
    public UILabel m_TWLoginLabel = null;
    #endregion
    #endregion
    #region Salt
    /// <summary>
    /// Server id to that server's role summary, read for the name and level labels in both server
    /// lists.
    /// </summary>
    public static Dictionary<int, ServerAccountData> serverAccountData = new Dictionary<int, ServerAccountData>();
    /// <summary>
    /// Needs each pooled item to have children named Sprite_BG, Label_Name, Label_RoleName,
    /// Label_Level, Sprite_Full and Sprite_New.
    /// </summary>
    private void ScrollController_OnInit(GameObject[,] items)
	{
		m_ServerItems = new ServerItem[items.GetLength(0), items.GetLength(1)];
		for (int line = 0; line < items.GetLength(0); line++)
		{
			for (int item = 0; item < items.GetLength(1); item++)
			{
				m_ServerItems[line, item] = new ServerItem();
				m_ServerItems[line, item].trigger_Server = items[line, item].transform.FindChild("Sprite_BG").GetComponent<UIEventTrigger>();
				m_ServerItems[line, item].label_Name = items[line, item].transform.FindChild("Label_Name").GetComponent<UILabel>();
				m_ServerItems[line, item].label_RoleName = items[line, item].transform.FindChild("Label_RoleName").GetComponent<UILabel>();
				m_ServerItems[line, item].label_Level = items[line, item].transform.FindChild("Label_Level").GetComponent<UILabel>();
				m_ServerItems[line, item].sprite_Full = items[line, item].transform.FindChild("Sprite_Full").GetComponent<UISprite>();
				m_ServerItems[line, item].sprite_New = items[line, item].transform.FindChild("Sprite_New").gameObject;
			}
		}
	}

	/// <summary>
	/// dataIndex is a position in Data.Inst.ServerIdAy, not a server id. Returning false reports
	/// that the slot has no data, either because the position is out of range or because serverData
	/// does not know the mapped id.
	/// </summary>
	private bool ScrollController_OnUpdate(int dataIndex, int lineIndex, int itemIndex, Vector3 itemPosition)
	{
		if (Data.Inst.ServerIdAy == null || dataIndex >= Data.Inst.ServerIdAy.Length || dataIndex < 0)
			return false;
		dataIndex = Data.Inst.ServerIdAy[dataIndex];
		ServerData item;
		if (Data.Inst.serverData == null || !Data.Inst.serverData.TryGetValue(dataIndex, out item))
			return false;

		// Server_OnClick reads this trigger info back and accepts it only when it is a ushort.
		m_ServerItems[lineIndex, itemIndex].trigger_Server.triggerInfo = item.Id;
		m_ServerItems[lineIndex, itemIndex].label_Name.text = item.name;
        // The role name and level labels show only when serverAccountData has a role for this
        // server.
        m_ServerItems[lineIndex, itemIndex].label_RoleName.gameObject.SetActive(serverAccountData.ContainsKey(dataIndex));
        m_ServerItems[lineIndex, itemIndex].label_RoleName.text = serverAccountData.ContainsKey(dataIndex) ? serverAccountData[dataIndex].Name.ToString() : string.Empty;
        m_ServerItems[lineIndex, itemIndex].label_Level.gameObject.SetActive(serverAccountData.ContainsKey(dataIndex));
        m_ServerItems[lineIndex, itemIndex].label_Level.text = serverAccountData.ContainsKey(dataIndex) ? "LV." + serverAccountData[dataIndex].level.ToString() : string.Empty;
        m_ServerItems[lineIndex, itemIndex].sprite_Full.gameObject.SetActive(item.isHot);
        m_ServerItems[lineIndex, itemIndex].sprite_New.gameObject.SetActive(item.isNew);
		return true;
	}
    /// <summary>
    /// Copies the current role level into the serverAccountData entry whose Id matches the server
    /// just logged into, so the lists show an up-to-date level.
    /// </summary>
    public void ServerScrollViweUpdate() 
    {
        foreach (KeyValuePair<int, ServerAccountData> kvp in serverAccountData)
        {
            if (serverAccountData.Count > 0)
            {
                ushort serverId = kvp.Value.Id;
                if (serverId == Role.Inst.loginServerId)
                {
                    kvp.Value.level = Role.Inst.roleData.level;
                }
            }
        }
    }
    #endregion

    /// <summary>
    /// Clearing the trigger's own click list and assigning the listener's delegate leaves
    /// OnTWLoginBtnClicked as the click handler.
    /// </summary>
    private void InitTwLoginEvent() {
        // メッセージハンドラ設定
        m_TWLoginBtn.GetComponent<UIEventTrigger>().onClick.Clear();
        UIEventListener.Get(m_TWLoginBtn.gameObject).onClick = OnTWLoginBtnClicked;
    }
    
    public void OnTWLoginBtnClicked(GameObject iObj) {
        SDKFunction.Inst.SDKLogin();
    }

    /// <summary>
    /// Runs with the SDK's account id and token. The token goes into loginPassword, and the button
    /// is disabled to block a second attempt while the connection is pending. UpdateChoosed runs
    /// first so ClientSocket already holds the chosen server when Connect is called.
    /// </summary>
    public void TWLoginCallback(string iID, string iAcceptToken) {
        UpdateChoosed();
        m_TWLoginBtn.isEnabled = false;
        Role.Inst.accountKind = EAccount.TW;
        Role.Inst.loginAccount = iID;
        Role.Inst.loginPassword = iAcceptToken;
        Role.Inst.loginKind = ELogin.ServerList;
        Role.Inst.loginCheckCode = 0;
        ClientSocket.Inst.Connect(true);
    }

    protected override void OnLoadComplete()
	{
		InitTwLoginEvent();
        // Both callbacks are assigned before Initialize so they are in place when it runs.
        m_ScrollController.OnInitializeEnd = ScrollController_OnInit;
		m_ScrollController.OnItemUpdate = ScrollController_OnUpdate;
		m_ScrollController.Initialize();
		m_PopupList_Account.onDelete = Account_OnDelete;
		
		// Falls back to the shared Noto Sans font when the popup has no ambiguous-glyph font set.
		if (m_PopupList_Account.ambigiousFont == null)
		{
			m_PopupList_Account.ambigiousFont = UIs.current.m_NotoSansHantFont;
		}
	}
	
	private void UpdateServerList()
	{
        for (int i = 0; i < 2; ++i)
        {
            // A slot falls back to id 0 when there is no current account, the account has fewer
            // than i + 1 recent servers, or the server is no longer in serverData. For example,
            // serverList [5] gives slot 0 id 5 and slot 1 id 0.
            ushort serverId = (m_CurrentAccount != null && i < m_CurrentAccount.serverList.Count && Data.Inst.serverData.ContainsKey(m_CurrentAccount.serverList[i])) ? m_CurrentAccount.serverList[i] : (ushort)0;

            m_Trigger_LastServer[i].triggerInfo = serverId;
            m_Lab_LastServerName[i].text = Data.Inst.serverData.ContainsKey(serverId) ? Data.Inst.serverData[serverId].name : string.Empty;
            m_Lab_LastServerLevel[i].gameObject.SetActive(serverAccountData.ContainsKey(serverId));
            m_Lab_LastServerLevel[i].text = serverAccountData.ContainsKey(serverId) ? "LV " + serverAccountData[serverId].level.ToString() : string.Empty;
        }
        // Scrolls back to the start so a reopened list begins at the first server.
        m_ScrollController.UpdateTo(0,0); 
		m_ScrollView_Server.ResetPosition();
	}
	
	protected override void OnOpenUI(bool callByPrevius,params object[] paramList)
	{
		UIs.CloseUI<UIContract>();

        if (m_TextureLogo.mainTexture == null)
        {
            TextureManager.ResourcesLoad("Texture/WL_Logo", m_TextureLogo);
        }

		UIChat _UIChat_Temp = UIs.GetUI<UIChat>();
		
		if(_UIChat_Temp != null)
			UIs.FreeUI<UIChat>();

        // Calls Get9001Texture two seconds after opening.
        Invoke("Get9001Texture", 2f);
        ServerScrollViweUpdate();
		// A true first parameter means the login data is ready. A missing or false parameter makes
		// UpdateUI reload the Login level.
		UpdateUI(paramList.Length>=1 && ((bool)paramList[0]));
		IsReBackAccount = false;
        m_TWLoginBtn.isEnabled = true;
		base.OnOpenUI(callByPrevius,paramList);
    }
    /// <summary>
    /// The voice sprite is shown while music is off, so it marks the muted state.
    /// </summary>
    public void UpdateUI(bool isLogin)
    {
		if(Setting.Inst.musicEnable)
			m_Spr_Voice.SetActive(false);
		else
			m_Spr_Voice.SetActive(true);

        if (isLogin)
        {
            // On the login path every known server is queued in ClientSocket. UpdateChoosed later
            // cuts this list down to the chosen server.
            ClientSocket.Inst.Reset();
            if (Data.Inst.serverData != null)
            {
                foreach (ServerData item in Data.Inst.serverData.Values)
                {
                    ClientSocket.Inst.serverList.Add(item);
                }
            }
			UpdateAccount();
        }
		else
		{
			D.Log("Here is Login_UpdateUI");
			CoroutineMgr.StartCoroutineEx(MonoSingleton<CoroutineMgr>.Inst.LoadLevelAsync("Login"));
		}
    }

    /// <summary>
    /// Fetches the waiting UI before opening it, then sets it up as a proclamation panel with the
    /// loading bar and tips hidden.
    /// </summary>
    public void OpenProclamation_OnClick()
    {
        UIWaiting _UIWaiting = UIs.GetUI<UIWaiting>();
        UIs.OpenUI<UIWaiting>(new object[]{});
        _UIWaiting.m_Sprite_Background2.SetActive(true);
        _UIWaiting.m_GuidanceTexture1.SetActive(false);
        _UIWaiting.m_ProgressBar_Loading.SetActive(false);
        _UIWaiting.m_Lab_LoadingTips.SetActive(false);
        _UIWaiting.m_Btn_Voice_Contral.SetActive(false);
        _UIWaiting.m_Btn_Proclamation.SetActive(true);
        _UIWaiting.m_Btn_Proclamation.SetActive(false);
        _UIWaiting.m_ProclamationUI.SetActive(true);
        _UIWaiting.m_Btn_GameProclamation.SetActive(true);
        _UIWaiting.m_Btn_GameProclamation.FindChild("Animation").gameObject.SetActive(true);
        _UIWaiting.m_Btn_Activities.SetActive(true);
        _UIWaiting.m_Btn_Activities.FindChild("Animation").gameObject.SetActive(true);
        _UIWaiting.m_Btn_Explain.SetActive(true);
        _UIWaiting.m_Btn_Explain.FindChild("Animation").gameObject.SetActive(true);
        _UIWaiting.m_Btn_Close.SetActive(true);
        _UIWaiting.m_Btn_Close.FindChild("Animation").gameObject.SetActive(true);
    }
    public void VoiceSetting_Onclick()
    {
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

    public void ReOpenSeverList() 
    {
        D.Log(serverAccountData);
        int count = 0;
        string account = string.Empty;
        if (Role.Inst.accountKind == EAccount.TW)
        {
            account = Role.Inst.loginAccount + "@gf";
        }
        else
        {
            account = Role.Inst.loginAccount;
        }
        
        for (int i = 0; i < Setting.Inst.accounts.Count; i++)
        {
            if(account == Setting.Inst.accounts[i].account)
            {
                count++;
            }
        }
        if (count == 0)
        {
            if (serverAccountData.Count > 0)
            {
                UpdateServerList();
                m_ServerList.gameObject.SetActive(true);
                m_Spr_ServerBG.gameObject.SetActive(true);
                IsReBackAccount = true;
            }
            else if (Role.Inst.accountKind == EAccount.TW)
            {
                UpdateServerList();
                m_ServerList.gameObject.SetActive(true);
                m_Spr_ServerBG.gameObject.SetActive(true);
                IsReBackAccount = true;
            }
            else
            {
                UpdateChoosed();
                Role.Inst.loginKind = ELogin.Login;
                CoroutineMgr.StartCoroutineEx(ClientSocket.Inst.ConnectAfterSocketReset(true));
            }
        }
        else
        {
            UpdateChoosed();
            Role.Inst.loginKind = ELogin.Login;
            CoroutineMgr.StartCoroutineEx(ClientSocket.Inst.ConnectAfterSocketReset(true));
        }
    }
    /// <summary>
    /// Each saved account is set as the popup value in turn, so the last one ends up selected.
    /// </summary>
    public void UpdateAccount()
    {
        m_Spr_ChooseAccount.gameObject.SetActive(Setting.Inst.accounts.Count > 0);
        m_PopupList_Account.Clear();
        for (int i = 0; i < Setting.Inst.accounts.Count; i++)
        {
            m_PopupList_Account.AddItem(Setting.Inst.accounts[i].account, Setting.Inst.accounts[i]);
            m_PopupList_Account.value = Setting.Inst.accounts[i].account;
        }
        if (Setting.Inst.accounts.Count > 0)
        {
            AccountInData();
        }
        else
        {
            if (!IsDeleteAccount)
            {
                FirstLogin();
            }
            else
            {
                m_Inp_Account.label.text = string.Empty;
                m_Inp_Password.label.text = string.Empty;
            }
        }
        // An empty field gets the placeholder text instead.
        if (string.IsNullOrEmpty(m_Inp_Account.label.text))
        {
            m_Inp_Account.label.text = Text.Get(109);
        }
        if (string.IsNullOrEmpty(m_Inp_Password.label.text))
        {
            m_Inp_Password.label.text = Text.Get(110);
        }
        
        m_Lab_Quick.text = Text.Get(108);
        m_Lab_Facebook.text = Text.Get(106);
        m_Lab_ChangeServer.text = Text.Get(126);
        // The version label is a fixed literal here.
        m_Lab_VerNum.text = "1.0.7";
    }

	/// <summary>
	/// first time db have been empty
	/// </summary>
	private void FirstLogin()
	{
		// Used when no saved account exists. It shows the server-list object with its group and
		// background hidden, then picks a default server.
		m_CurrentType = ELoginType.First;

		m_TWLoginObj.SetActive(true);

		m_TWLoginLabel.text = Text.Get(526);
		m_Login1.gameObject.SetActive(false);
		m_Login2.gameObject.SetActive(false);
		m_ServerList.gameObject.SetActive(true);
		m_ServerList_Group.gameObject.SetActive(false);
		m_Spr_ServerBG.gameObject.SetActive(false);
		m_Lab_FBLogin.text = Text.Get(106);
		m_Lab_QuickLogin.text = Text.Get(105);
		m_Lab_ChangeAccount.text = Text.Get(124);
		UpdateChoosed();
	}

	/// <summary>
    /// account in db
	/// </summary>
	private void AccountInData()
	{
		// Matches the typed account against saved accounts and selects the first of its recent
		// servers still present in serverData. If none is found, m_CurrentServer stays 0 and
		// UpdateChoosed picks one.
		m_CurrentType = ELoginType.ChangeAccount;

		m_TWLoginObj.SetActive(true);
		
		m_TWLoginLabel.text = Text.Get(527);
		m_Login2.gameObject.SetActive(false);
		m_ServerList_Group.gameObject.SetActive(true);
		m_ServerList.gameObject.SetActive(false);
		m_Login1.gameObject.SetActive(false);
		m_CurrentAccount = null;
		m_CurrentServer = 0;
		for (int i = 0; i < Setting.Inst.accounts.Count; i++)
		{
			if (Setting.Inst.accounts[i].account == m_Inp_Account.label.text)
			{
				m_CurrentAccount = Setting.Inst.accounts[i];
				for (int j = 0; j < m_CurrentAccount.serverList.Count; j++)
				{
					if (Data.Inst.serverData.ContainsKey(m_CurrentAccount.serverList[j]))
					{
						m_CurrentServer = m_CurrentAccount.serverList[j];
						ShowServerName();
						break;
					}
				}
				break;
			}
		}
		UpdateChoosed();
    }

    public void Choose_OnClick()
    {
        m_ServerList.gameObject.SetActive(true);
        m_Spr_ServerBG.gameObject.SetActive(true);
        UpdateServerList();
    }

    /// <summary>
    /// If the current id is unknown, m_CurrentServer ends as the last enumerated server, then is
    /// replaced by a random recommended one when any exist. For example, with servers {1, 2, 3} and
    /// only 2 recommended, it picks 2; with none recommended it keeps the last enumerated. With
    /// empty serverData nothing is selected or queued.
    /// </summary>
    private void UpdateChoosed()
    {
        if (!Data.Inst.serverData.ContainsKey(m_CurrentServer))
        {
            List<ushort> recommendServerList = new List<ushort>();
            foreach (ushort serverId in Data.Inst.serverData.Keys)
            {
                m_CurrentServer = serverId;
                if (Data.Inst.serverData[serverId].isRecommend)
                    recommendServerList.Add(serverId);
            }
            if (recommendServerList.Count > 0)
                m_CurrentServer = recommendServerList[UnityEngine.Random.Range(0, recommendServerList.Count)];
        }
        if (Data.Inst.serverData.ContainsKey(m_CurrentServer))
        {
            ShowServerName();
            ClientSocket.Inst.Reset();
            ClientSocket.Inst.serverList.Add(Data.Inst.serverData[m_CurrentServer]);
        }
    }
    

    public void Login_OnClick()
    {
        // Both fields empty means a quick login. An empty account with a filled password does
        // nothing.
        if (string.IsNullOrEmpty(m_Inp_Account.value)) 
        {
            if (string.IsNullOrEmpty(m_Inp_Password.value))
            {
                Quick_OnClick();
            }
        }
        else
        {
            if (m_Inp_Account.value.Length < 4)
            {
                UIs.AddCenterMessage(Text.Get(2009), false);
                return;
            }
            // The password must pass TextChecker with the word-character pattern and the bounds 6
            // and 20.
            if (!TextChecker.Check(m_Inp_Password.value, "^\\w*$", 6, 20))
            {
				UIs.AddCenterMessage(Text.Get(2004), false);
				return;
            }
            Role.Inst.accountKind = EAccount.Server;
            // The account is lowercased before it is stored for the connection.
            Role.Inst.loginAccount = m_Inp_Account.value.ToLower();
            Role.Inst.loginPassword = m_Inp_Password.value;
            Role.Inst.loginKind = ELogin.ServerList;
            Role.Inst.loginCheckCode = 0;
            UpdateChoosed();
            ClientSocket.Inst.Connect(true);
        }
    }

    public void Quick_OnClick()
    {
        // With saved accounts this registers a new quick account at once. On a first login it
        // opens the server list instead, and Server_OnClick does the registration after a server
        // is chosen.
        if (m_CurrentType == ELoginType.ChangeAccount)
        {
            UpdateChoosed();
            Role.Inst.accountKind = EAccount.Quick;
            Role.Inst.loginAccount = string.Empty;
            Role.Inst.loginPassword = string.Empty;
            Role.Inst.loginKind = ELogin.Rigister;
            Role.Inst.loginCheckCode = 0;
            ClientSocket.Inst.Connect(true);
        }
        else if (m_CurrentType == ELoginType.First)
        {
            m_ServerList.SetActive(true);
            m_Spr_ServerBG.SetActive(true);
            UpdateServerList();
        }  
    }

    public void Facebook_OnClick()
    {
    }
    

    public void Server_OnClick()
    {
        // Each guard returns silently, so a click without a valid known server id changes nothing.
        if (UIEventTrigger.current == null)
            return;
        if (UIEventTrigger.current.triggerInfo == null)
            return;
        if (!(UIEventTrigger.current.triggerInfo is ushort))
            return;
        if (!Data.Inst.serverData.ContainsKey((ushort)UIEventTrigger.current.triggerInfo))
            return;
        m_CurrentServer = (ushort)UIEventTrigger.current.triggerInfo;
        ShowServerName();

        if (IsReBackAccount)
        {
            UpdateChoosed();
            Role.Inst.loginKind = ELogin.Login;
            CoroutineMgr.StartCoroutineEx(ClientSocket.Inst.ConnectAfterSocketReset(true));
        }
        else if (m_CurrentType == ELoginType.First && Role.Inst.accountKind != EAccount.FB && Role.Inst.accountKind != EAccount.TW)
        {
            UpdateChoosed();
            Role.Inst.accountKind = EAccount.Quick;
            Role.Inst.loginAccount = string.Empty;
            Role.Inst.loginPassword = string.Empty;
            Role.Inst.loginKind = ELogin.Rigister;
            Role.Inst.loginCheckCode = 0;
            ClientSocket.Inst.Connect(true);
        }
        // The server list closes after every accepted click, whichever branch ran.
        m_ServerList.gameObject.SetActive(false);
    }

    public void ChangeAccount_OnClick()
    {
        m_CurrentType = ELoginType.ChangeAccount;
        m_Login1.gameObject.SetActive(false);
		m_Login2.gameObject.SetActive(true);
		m_ServerList_Group.gameObject.SetActive(true);
	}

	public void Account_OnChange()
	{
		if (UIPopupList.current == null)
			return;
		if (UIPopupList.current.data == null)
			return;
		if (!(UIPopupList.current.data is AccountData))
			return;
		AccountData data = (AccountData)UIPopupList.current.data;
		m_Inp_Account.value = data.account;
		m_Inp_Password.value = data.password;
		m_Spr_LoginKind.spriteName = data.GetLoginPicture();
	}

	/// <summary>
	/// Removes every PlayerPrefs key of the form value + "_SkillFrame_" + hero ID for each hero in
	/// Data.Inst.m_HeroData, then drops the account and rebuilds the popup.
	/// </summary>
	public void Account_OnDelete(string value)
	{
		D.Log("-----------刪除" + value + "-------------");
		HeroData[] temp = new HeroData[Data.Inst.m_HeroData.Count];
		Data.Inst.m_HeroData.Values.CopyTo(temp, 0);
		for (int i = 0; i < temp.Length; i++)
		{
			if (PlayerPrefs.HasKey(value + "_SkillFrame_" + temp[i].ID))
			{
				PlayerPrefs.DeleteKey(value + "_SkillFrame_" + temp[i].ID);
			}
		}
		Setting.Inst.RemoveAccount(value);
		IsDeleteAccount = true;
		m_Inp_Account.value = string.Empty;
		m_Inp_Password.value = string.Empty;
		UpdateAccount();
	}
	
	/// <summary>
	/// Editing the account name clears the password and resets the login-kind icon, so a saved
	/// password never stays paired with a different account.
	/// </summary>
	public void InputAccount_OnChange()
	{
		m_Spr_LoginKind.spriteName = "login_icon07";
		m_Inp_Password.value = string.Empty;
	}

	private void ShowServerName()
	{
		string lab_ServerName = Data.Inst.serverData[m_CurrentServer].name;
		// Shows the name without its first 8 and last 3 characters. Substring throws for names
		// shorter than 11 characters.
		m_Lab_ServerName.text = lab_ServerName.Substring(8, lab_ServerName.Length - 11);
    }
	
	/// <summary>
	/// Re-enables the TW button even when the effect is skipped. The screen then goes white for 2
	/// seconds, fades from white to transparent over iTime, and fades the login widgets in from
	/// alpha 0.
	/// </summary>
	public IEnumerator PlayWhiteBG(float iTime = 3f)  
	{
        m_TWLoginBtn.isEnabled = true;
		if(!m_IsPlayWhiteBG)
			yield break;
		
		CameraController.Inst.m_WanPathTweenPos.animationCurve = new AnimationCurve(new Keyframe(0f,0f),new Keyframe(0.4f, 0.4f, 3f, 3f),new Keyframe(1f,1f));
		CameraController.Inst.m_WanPathTweenRot.animationCurve = new AnimationCurve(new Keyframe(0f,0f),new Keyframe(0.4f, 0.4f, 3f, 3f),new Keyframe(1f,1f));
		m_UILoginAlpha.GetComponent<UIWidget>().alpha = 0f;
		
		m_BackgroundTweenColor.GetComponent<UISprite>().color = Color.white;
		yield return new WaitForSeconds(2f);

		m_BackgroundTweenColor.ResetToBeginning();
		TweenColor.Begin(m_BackgroundTweenColor.gameObject,1f,Color.white);
		m_BackgroundTweenColor.duration = iTime;
		m_BackgroundTweenColor.from = Color.white;
		m_BackgroundTweenColor.to = new Color(1f,1f,1f,0f);
		m_BackgroundTweenColor.enabled = true;
		
		// This wait always totals 3 seconds: with iTime 3 it is 3 + 0, and with iTime 5 it is 5 -
		// 2. So when iTime is above 3, the login fade-in starts before the background fade has
		// finished.
		yield return new WaitForSeconds(iTime+(3-iTime));

		TweenAlpha _TweenAlpha = TweenAlpha.Begin(m_UILoginAlpha.gameObject,1.5f,0f);
		_TweenAlpha.ResetToBeginning();
		_TweenAlpha.from = 0f;
		_TweenAlpha.to = 1f;
		_TweenAlpha.enabled = true;
	}
	
	private void Get9001Texture()
	{
		UIWaiting _UIWaiting = UIs.GetUI<UIWaiting>();
		_UIWaiting.Get9001Texture();
		// CancelInvoke with no argument cancels every pending Invoke on this component, not just
		// this one.
		CancelInvoke();
	}
}
