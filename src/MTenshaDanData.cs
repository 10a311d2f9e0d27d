/*
 * Keeps the list of received gift entries and plays chat bullet text for the UITenshaDan feature,
 * driven by server responses. InitData asks the server for info over ClientSocket.
 * GroupServerFanDan then merges identical unexpired save records into counted ReceiveDanData
 * entries, sorts them by time, moves m_ExcessTime to the latest one, and refreshes the tip, the
 * UITenshaDan pages and UIMain. GetDanTip, RedPoint and TenShaDanChannel read that list,
 * m_ExcessTime and m_HaveReceivedDanCount to show or hide the main-screen button, its hint marker
 * and the drum sound. GiveMeDamMu echoes strings to system chat and feeds them to UIs.AddDanMu
 * through coroutines tracked in m_ListPlayIenrator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using UnityEngine;

public class MTenshaDanData : Singleton<MTenshaDanData>
{
    /// <summary>
    /// Value type used as the dictionary key in GroupServerFanDan, so records equal in all five
    /// fields under default struct equality collapse into one counted entry.
    /// </summary>
    public struct FanDanSave
    {
        public uint m_Id;
        public string m_Name;
        public DateTime m_Time;
        public ushort m_Lv;
        public byte m_Icon;

        /// <summary>
        /// GroupServerFanDan reuses one local key by overwriting every field through this method
        /// before each lookup.
        /// </summary>
        public void SetData(FanDanSave iSave)
        {
            this.m_Id = iSave.m_Id;
            this.m_Name = iSave.m_Name;
            this.m_Time = iSave.m_Time;
            this.m_Lv = iSave.m_Lv;
            this.m_Icon = iSave.m_Icon;
        }
    }
    /// <summary>
    /// One merged entry: m_ItemCount is how many identical records were merged, and m_Index is its
    /// 1-based position in grouping order.
    /// </summary>
    public class ReceiveDanData : IDisposable, IComparable<ReceiveDanData>
    {
        public int m_Index;
        public uint m_Id;
        public string m_Name = string.Empty;
        public ushort m_Lv;
        public byte m_Icon;
        public byte m_ItemCount;
        public DateTime m_DateTime;

        public ReceiveDanData(int iIndex, uint iId, ushort iLv, byte iIcon, string iName, byte iItemCount, DateTime iTime)
        {
            m_Index = iIndex;
            m_Id = iId;
            m_Lv = iLv;
            m_Icon = iIcon;
            m_Name = iName;
            m_ItemCount = iItemCount;
            m_DateTime = iTime;
        }

        public void Dispose()
        {
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Orders by m_DateTime ascending and breaks ties by m_Index, so after List.Sort the last
        /// element has the latest time. For example, two entries with the same time and indices 2
        /// and 1: index 2 compares greater and sorts after.
        /// </summary>
        public int CompareTo(ReceiveDanData iother)
        {
            if (this.m_DateTime > iother.m_DateTime)
            { return 1; }
            else if (this.m_DateTime < iother.m_DateTime)
            { return -1; }
            else if (this.m_Index > iother.m_Index)
            { return 1; }
            else { return -1; }
        }

        /// <summary>
        /// Returns false while more than one second remains until m_DateTime on the server clock,
        /// and true once within a second or past it.
        /// </summary>
        public bool MinusTime()
        {
			TimeSpan span = this.m_DateTime - Singleton<Role>.Inst.serverDateTime;
			if ((double)span.TotalSeconds > 1.0)
			{ return false; }
            D.Log("時間到了我的道具數量是" + this.m_ItemCount);
            return true;
        }
    }

    #region data
    /// <summary>
    /// Item id shown in MTenshaPlayer item frames and checked against the bag count in GetDanTip.
    /// </summary>
    public const int m_ItmeId = 33057; 

    public uint[] TopThreeIds = new uint[6] { 2370, 2371, 2372, 2373, 2374,2375};
    #endregion

    private string m__CurrentContent = string.Empty;
    private uint Count;
    public List<CoroutineMgr.CoroutineEx> m_ListPlayIenrator = new List<CoroutineMgr.CoroutineEx>();
    public DateTime m_ServerSurplusTime;
    /// <summary>
    /// Starts one day in the past, so every comparison against server time treats it as expired
    /// until a grouped entry or TenShaDanChannel moves it forward.
    /// </summary>
    public DateTime m_ExcessTime = Singleton<Role>.Inst.serverDateTime.AddDays(-1);
    public List<ReceiveDanData> m_ListReciveDanData = new List<ReceiveDanData>();
    public List<string> m_ListSaveDanme = new List<string>();
    /// <summary>
    /// Claims made today; CanReceivebyDay, RedPoint and the hint marker compare it against
    /// m_MaxCnaReceivebyDay.
    /// </summary>
    public ushort m_HaveReceivedDanCount = 0;
    public byte m_GetDanTipCount = 0;
    public float m_BoradTime = 0;
    public byte m_UseCount = 0;
    public GameObject m_GbjDrum;
    /// <summary>
    /// Lets PlayDrumEffect play the sound only once; InitData clears it.
    /// </summary>
    public bool m_HavePlayedDrum = false;
    public ModelController m_Model;
    public int m_CanUseCount;
    public MTenshaDanData()
    {
    }

    private bool m_FindRoad= false;
    public bool FindRoad
    {
        get { return m_FindRoad; }
        set { m_FindRoad = value; }
    }
    /// <summary>
    /// Claims still allowed today, for example 100 - 37 = 63.
    /// </summary>
    public int CanReceivebyDay { get { return m_MaxCnaReceivebyDay - m_HaveReceivedDanCount; } }
    public const int m_MaxCnaReceivebyDay = 100;

    /// <summary>
    /// While any of these windows is visible, CheckBlackUI returns false.
    /// </summary>
    public System.Type[] BlackUI = 
    {
        typeof(UIFriends),
        typeof(UIMyRoles),
        typeof(UIDeposit),
        typeof(UITeam),
        typeof(UIBuy_interface),
        typeof(UISociety),
        typeof(UIBag),
        typeof(UIMission),
        typeof(UIFeats),
        typeof(UILeaderboard),
        typeof(UILoginAward),
        typeof(UILetter),
        typeof(UIPuzzle),
        typeof(UIWelfare),
        typeof(UIWelfare_Surprise),
        typeof(UIGuildActivity),
        typeof(UIActivity),
        typeof(UIRecord),
        typeof(UISystem),
        typeof(UIStageInfo),
        typeof(UIRoleMoreInfo),
        typeof(UIMyRoles),
        typeof(UIArena),
        typeof(UIArena_Award),
        typeof(UIArena_Hall),
        typeof(UIArena_Pool),
        typeof(UIArena_Reward),
        typeof(UIStageAward),
        typeof(UIStar_Activities),
        typeof(UIScores_Activities),
        typeof(UIActivity_Pinjiu),
        typeof(UISteel),
        typeof(UIClickAddOne),
        typeof(UIIndiana),
        typeof(UITransport),
        typeof(UIGashapon),
        typeof(UIEyeSight),
        typeof(UITutorial)
    };


    /// <summary>
    /// Selection sort by m_Index ascending, done in place; it returns the same array. With indices
    /// [3,1,2], pass 0 swaps 1 to the front giving [1,3,2], and pass 1 gives [1,2,3]. Empty or
    /// single-element arrays skip the loop.
    /// </summary>
    public ReceiveDanData[] SortReceiveData(ReceiveDanData[] iDatas)
    {
        int min = 0;

        ReceiveDanData temp;

        for (int i = 0; i < iDatas.Length - 1; i++)
        {
            min = i;
            for (int j = i + 1; j < iDatas.Length; j++)
            {
                if (iDatas[j].m_Index < iDatas[min].m_Index)
                {
                    min = j;
                }
            }
            temp = iDatas[min];
            iDatas[min] = iDatas[i];
            iDatas[i] = temp;
        }
        return iDatas;
    }
    /// <summary>
    /// At login it always requests FanDanInfo; otherwise it requests it only while UITenshaDan
    /// exists and is visible. GetBufferId is requested on every call. The tip counter and drum flag
    /// reset, and the thank-you input is cleared.
    /// </summary>
    public void InitData(bool iLogin)
    {
        if (iLogin)
        {
            ClientSocket.Send((byte)ECmdGroup.Cmd_Fandan, (byte)ECmd_Fandan.FanDanInfo, true, true);
        }
        else if (!iLogin && UIs.GetUI<UITenshaDan>() && UIs.Visible<UITenshaDan>())
        {
            ClientSocket.Send((byte)ECmdGroup.Cmd_Fandan, (byte)ECmd_Fandan.FanDanInfo, true, true);
        }
        ClientSocket.Send((byte)ECmdGroup.Cmd_Fandan, (byte)ECmd_Fandan.GetBufferId, false, true);
        this.m_GetDanTipCount = 0;
        this.m_HavePlayedDrum = false;

        UITenshaDan ui = UIs.GetUI<UITenshaDan>();
        if (ui != null && ui.m_InputThankyou.value != string.Empty)
        {
            ui.m_InputThankyou.value = string.Empty;
        }

    }
    /// <summary>
    /// Rebuilds m_ListReciveDanData from the server records, then updates the main button tip, the
    /// open window and UIMain's confirmation.
    /// </summary>
    public void GroupServerFanDan(IEnumerable<FanDanSave> iDatas)
    {
        this.m_ListReciveDanData.Clear();
        ReceiveDanData tempData = null;

		FanDanSave[] toArray = Enumerable.ToArray<FanDanSave>(iDatas);	
           
        Dictionary<FanDanSave, ushort> tempHaveSameData = new Dictionary<FanDanSave, ushort>();
        FanDanSave tempKey = new FanDanSave();
        for (int i = 0; i < toArray.Length; i++)
        {
            // Only records whose m_Time is still ahead of server time are grouped; expired ones
            // are dropped.
            TimeSpan timespan = toArray[i].m_Time - Singleton<Role>.Inst.serverDateTime;
            tempKey.SetData(toArray[i]);
            if (timespan.TotalMinutes > 0)
            {
                if (!tempHaveSameData.ContainsKey(tempKey))
                {
                    tempHaveSameData.Add(tempKey, 1);
                }
                else
                {
                    // Repeated records raise the count, so three identical records become one
                    // entry with m_ItemCount 3.
                    tempHaveSameData[tempKey]++;
                }
            } 
        }
		// Keys and Values of the same unmodified dictionary enumerate in matching order, so index
		// i pairs each key with its count below.
		FanDanSave[] tempKeyArray = Enumerable.ToArray<FanDanSave>(tempHaveSameData.Keys);
		ushort[] tempColArray = Enumerable.ToArray<ushort>(tempHaveSameData.Values);

        for (int i = 0; i < tempKeyArray.Length; i++)
        {
            // i+1 gives a 1-based index in dictionary order, which CompareTo uses as the
            // tie-breaker.
            using (tempData = new ReceiveDanData(i+1, tempKeyArray[i].m_Id, tempKeyArray[i].m_Lv, tempKeyArray[i].m_Icon, tempKeyArray[i].m_Name, (byte)tempColArray[i], tempKeyArray[i].m_Time))
            {
                this.m_ListReciveDanData.Add(tempData);
            }
            
        }

        // After sorting, the last element has the latest time. An empty list leaves m_ExcessTime
        // at its previous value.
        this.m_ListReciveDanData.Sort();
        if (m_ListReciveDanData.Count > 0)
        {
            this.m_ExcessTime = this.m_ListReciveDanData[m_ListReciveDanData.Count - 1].m_DateTime;
        }
        Singleton<MTenshaDanData>.Inst.GetDanTip(false);
        UITenshaDan tenshaUI = UIs.GetUI<UITenshaDan>();
        UIMain tMain = UIs.GetUI<UIMain>();
        if (UIs.Visible<UITenshaDan>())
        {
            // m_OpenCount rises on each response while the window is visible. HelpPower opens with
            // true only on the first response, and only while claims remain.
            tenshaUI.m_OpenCount++;
            if (this.m_ListReciveDanData.Count > 0)
            {
                if (tenshaUI.m_OpenCount == 1 && m_HaveReceivedDanCount< m_MaxCnaReceivebyDay)
                { tenshaUI.GetPageDetail(UITenshaDan.DanPage.HelpPower, true); }
                else
                { tenshaUI.GetPageDetail(UITenshaDan.DanPage.HelpPower, false); }
            }
            tenshaUI.GetPageDetail(UITenshaDan.DanPage.Tensha, false);
            // The scroll view is sized to the number of merged entries.
            tenshaUI.m_Scroview.RsInit(Singleton<MTenshaDanData>.Inst.m_ListReciveDanData.Count);
            

        }
        if(tMain != null)
            tMain.ConfirmationMessage(EInterFaceKind.UITenshaDan);
    }

    /// <summary>
    /// Returns whether guide lesson 103 is complete; if it is not, it also hides the main-screen
    /// button before returning false.
    /// </summary>
    public bool CheckPlayerlevel()
    {
        UIMain tMain = UIs.GetUI<UIMain>();

        if (!Singleton<RookieGuideMgr>.Inst.IsCompleteLesson(103))
        {
            if (tMain != null && tMain.m_BtnTenShaDan.gameObject.activeSelf)
            { tMain.m_BtnTenShaDan.gameObject.SetActive(false); }
            return false;
        }
        return true;


    }
    /// <summary>
    /// The announcement goes to the center message and chat before the guide check; everything
    /// after that needs lesson 103.
    /// </summary>
    public void TenShaDanChannel(string iName, byte iCount)
    {

        string contect = string.Format(Text.Get(2360), iName, iCount);	
        UIs.AddCenterMessage(contect, false);
		Singleton<Chat>.Inst.Chat_SystemMsg(contect);

        UIMain tMain = UIs.GetUI<UIMain>();
        if (CheckPlayerlevel() == false)
            return;

        PlayDrumEffect();

        // Keeps the button eligible for 61 minutes, matching the 60-minute cap shown in
        // MTenshaPlayer.
        this.m_ExcessTime = Singleton<Role>.Inst.serverDateTime.AddMinutes(61);
        

        // Broadcasts naming the local player only sound the drum. For others, an open window
        // re-requests info; otherwise the main button and hint are shown.
        if (iName != Singleton<Role>.Inst.appearanceData.name)
        {
            if (UIs.Visible<UITenshaDan>())
            { ClientSocket.Send((byte)ECmdGroup.Cmd_Fandan, (byte)ECmd_Fandan.FanDanInfo, true, true); }
            else if (tMain != null )
            {
                tMain.m_BtnTenShaDan.SetActive(true);

                //显示小三角
                if (this.m_HaveReceivedDanCount < m_MaxCnaReceivebyDay)
                {
                    tMain.m_BtnTenShaDan.FindChild("Animation/Background/Sprite_ChatTip").SetActive(true);
                }
                else
                {
                    tMain.m_BtnTenShaDan.FindChild("Animation/Background/Sprite_ChatTip").SetActive(false);
                }

                // Shifts the LimitedCeremony button's x position depending on whether the
                // TenShaDan button is active.
                if (tMain.m_BtnTenShaDan.gameObject.activeSelf)
                { tMain.m_BtnLimitedCeremony.transform.localPosition = new Vector3(13f, 195f, 0f); }
                else
                { tMain.m_BtnLimitedCeremony.transform.localPosition = new Vector3(-73f, 195f, 0f); }

            }
        }

    }

    /// <summary>
    /// Posts a chat message built from item 40163's name and m_UseCount, moves a visible window
    /// from the Thankyou page back to Tensha, and requests fresh info.
    /// </summary>
    public void UseTenShaDanSuccess()
    {
        Singleton<Chat>.Inst.Chat_SystemMsg(string.Format(Text.Get(622047), Text.Get(Singleton<Data>.Inst.itemData[40163].name), m_UseCount));
        UITenshaDan tenshaUI = UIs.GetUI<UITenshaDan>();

        if (UIs.Visible<UITenshaDan>() && (int)tenshaUI.Page == (int)UITenshaDan.DanPage.Thankyou)
        {
           tenshaUI.GetPageDetail(UITenshaDan.DanPage.Tensha, true);
        }

        ClientSocket.Send((byte)ECmdGroup.Cmd_Fandan, (byte)ECmd_Fandan.FanDanInfo, true, true);
    }
    /// <summary>
    /// Returns early if lesson 103 is not done or UIMain is hidden. With a zero tip counter it only
    /// hides the button once m_ExcessTime has passed. Otherwise, in stage 1 or 2 only, it shows the
    /// button with the drum while m_ExcessTime is ahead, or when both the bag count and
    /// m_CanUseCount reach 16. Failing both, it hides the button.
    /// </summary>
    public void GetDanTip(bool iFirst = false)
    {

        UIMain tMain = UIs.GetUI<UIMain>();

        if (CheckPlayerlevel() == false)
            return;



        // Only the first GetDanTip(true) after InitData makes the counter nonzero.
        if (iFirst && m_GetDanTipCount == 0)
        {
            m_GetDanTipCount++;

            if (m_GetDanTipCount > 255)
            {
                m_GetDanTipCount = 1;
            }
            
        }

        if (!UIs.Visible<UIMain>())
            return;
        if (m_GetDanTipCount <= 0)
        {
            if (Singleton<Role>.Inst.serverDateTime > this.m_ExcessTime)
            {
                tMain.m_BtnTenShaDan.SetActive(false);
            }
            return;
        }

        m_BoradTime = 1f;
        bool bIsInTown = false;
        if (Singleton<Stage>.Inst.stageId == 1 || Singleton<Stage>.Inst.stageId == 2)
        { bIsInTown = true; }
        if (!bIsInTown)
        { return; }
        int iCount = 0;
        for (int i = 0; i < m_ListReciveDanData.Count; i++)
        {
            iCount += m_ListReciveDanData[i].m_ItemCount;
            if (iCount > 0)
                break;
        }

        if (Singleton<Role>.Inst.serverDateTime <= this.m_ExcessTime)
        {
            tMain.m_BtnTenShaDan.SetActive(true);
            
            PlayDrumEffect();
        }
        else if (Singleton<Bag>.Inst.GetItemCount(m_ItmeId) >= 16 && m_CanUseCount >= 16)
        {
            tMain.m_BtnTenShaDan.SetActive(true);
            PlayDrumEffect();
        }
        else if (Singleton<Role>.Inst.serverDateTime > this.m_ExcessTime)
        {
            tMain.m_BtnTenShaDan.SetActive(false);
        }

        if (tMain.m_BtnTenShaDan.gameObject.activeSelf)
        { tMain.m_BtnLimitedCeremony.transform.localPosition = new Vector3(13f, 195f, 0f); }
        else
        { tMain.m_BtnLimitedCeremony.transform.localPosition = new Vector3(-73f, 195f, 0f); } 
    }

    /// <summary>
    /// Plays sound 3032 once, and only when the stage id is 1 or 2; the flag is set only when the
    /// sound plays.
    /// </summary>
    public void PlayDrumEffect()
    {
        if (m_HavePlayedDrum || !GUtil.In<ushort>(Singleton<Stage>.Inst.stageId, new ushort[] { 2, 1 }))


            return;
        m_HavePlayedDrum = true;
        Audio.PlaySound(3032, null, 0f);
    }

   
    /// <summary>
    /// Returns 0 once the daily cap is hit. Below the cap it returns 1 if any entry has a nonzero
    /// count or m_ExcessTime is still ahead. For example, with 99 received and one entry of count
    /// 2, it returns 1.
    /// </summary>
    public int RedPoint()
    {
        if (m_HaveReceivedDanCount == m_MaxCnaReceivebyDay)
        { return 0; }
        int iCount = 0;
        for (int i = 0; i < m_ListReciveDanData.Count; i++)
        {
            iCount += m_ListReciveDanData[i].m_ItemCount;
            if (iCount > 0 && m_HaveReceivedDanCount < m_MaxCnaReceivebyDay)
            {
                return 1;
            }
        }

        if (Singleton<Role>.Inst.serverDateTime < m_ExcessTime&& m_HaveReceivedDanCount < m_MaxCnaReceivebyDay)
        {
            return 1;
        }   
        return 0;
    }

    /// <summary>
    /// Every string goes to chat first. With subtitles off, the saved list is cleared and nothing
    /// scrolls.
    /// </summary>
    public void GiveMeDamMu(string[] iStrs)
    {
        PlaySystemMsg(iStrs);
        if (!Singleton<Setting>.Inst.ShowSubtitle)
        {
            this.m_ListSaveDanme.Clear();
            return;
        }

        Count = 0;
        float waitTime = 0; 
        int tempCount = 0;
        int tempWaitCount = 0;
        // Half the input length. Above 50, the later half plays in its own coroutine alongside the
        // first half. For example, 120 strings give sum 60, and strings 60–119 and 0–59 play
        // concurrently.
        int sum=  iStrs.Length >> 1;
        if (sum > 50)
        {
            string[] strs = new string[sum];
            Array.Copy(iStrs, iStrs.Length - sum, strs, 0, sum);
            Array.Resize(ref iStrs, iStrs.Length - sum);
            CoroutineMgr.CoroutineEx crex = CoroutineMgr.StartCoroutineEx(PlayDanMu(strs), PlayDanMuEndCall);
            // Only running coroutines are tracked; PlayDanMuEndCall removes each one when it ends.
            if (crex.IsRunning)
            {
                m_ListPlayIenrator.Add(crex);
            }
        }


        CoroutineMgr.CoroutineEx cre = CoroutineMgr.StartCoroutineEx(PlayDanMu(iStrs), PlayDanMuEndCall);
        if (cre.IsRunning)
        {
            m_ListPlayIenrator.Add(cre);
        }
    }

    private void PlayDanMuEndCall(CoroutineMgr.CoroutineEx crex, CoroutineMgr.CrNotifyKind ntkind)
    {
        this.m_ListPlayIenrator.Remove(crex);
    }


    /// <summary>
    /// Skips a string equal to the one just before it, so [a,a,b,a] posts a, b, a.
    /// </summary>
    public void PlaySystemMsg(string[] iStr)
    {
        m__CurrentContent = string.Empty;
        for (int i = 0; i < iStr.Length; i++)
        {
            if (m__CurrentContent != iStr[i])
            {
                m__CurrentContent = iStr[i];
                Singleton<Chat>.Inst.Chat_SystemMsg(m__CurrentContent);
            }
        }
    }

    /// <summary>
    /// Adds each string to the screen and removes one matching entry from m_ListSaveDanme. After
    /// every batch of 1–3 strings from GetDanmuMoveInfo, it waits 0.4 seconds.
    /// </summary>
    private IEnumerator PlayDanMu(string[] iStr)
    {
        int _Count = 0;
        int _waitCount = GetDanmuMoveInfo();
        for (int i = 0; i < iStr.Length; i++)
        {

            {
                this.Count++;

                D.Log(this.Count.ToString());
                UIs.AddDanMu(iStr[i]);
                this.m_ListSaveDanme.Remove(iStr[i]);
                if (++_Count >= _waitCount)
                {
                    _Count = 0;
                    _waitCount = GetDanmuMoveInfo();
                    yield return new WaitForSeconds(0.4f);
                }
            }
        }
    }

    /// <summary>
    /// Draws an integer from 0 to 100 inclusive and divides by 100. The 20 values from 81 to 100
    /// give 3, the 50 from 31 to 80 give 2, and the 31 from 0 to 30 give 1.
    /// </summary>
    private int GetDanmuMoveInfo()
    {
        int OneTowThree = 0;
        float Rate = UnityEngine.Random.Range(0, 101) / 100.0f;
        if (Rate > 0.8f)
        {
            OneTowThree = (int)EDanmuMoveInfo.Type_3;
        }
        else if (Rate > 0.3f)
        {
            OneTowThree = (int)EDanmuMoveInfo.Type_2;
        }
        else
        {
            OneTowThree = (int)EDanmuMoveInfo.Type_1;
        }
        return OneTowThree;
    }

    /// <summary>
    /// Matches visibility by the type's name string; an open UIChat also blocks.
    /// </summary>
    public bool CheckBlackUI()
    {
        for (int i = 0; i < BlackUI.Length; i++)
        {
            if (UIs.Visible(BlackUI[i].ToString()))
            { return false; }
        }
        if (UIs.GetUI<UIChat>() && UIs.GetUI<UIChat>().m_IsUIOpen)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Returns true outside stages 1 and 2. Inside them, it returns true only when a blocking
    /// window is open.
    /// </summary>
    public bool CheckCanSave()
    {
        if (!GUtil.In<ushort>(Singleton<Stage>.Inst.stageId, new ushort[] { 1, 2 }))
        {
            return true;
        }

        if (GUtil.In<ushort>(Singleton<Stage>.Inst.stageId, new ushort[] { 1, 2 }) && !CheckBlackUI())
        {
            return true;
        }
        return false; 
    }
   
    /// <summary>
    /// Sets FindRoad and walks the player to a small offset from the model registered for
    /// UITenshaDan.
    /// </summary>
    public void GoToDrum()
    {
        FindRoad = true;
        Vector3 tPos = UIMain.m_SecneNpcList[EInterFaceKind.UITenshaDan].m_ModelController.transform.localPosition;
        
            tPos += new Vector3(-1f, 0.1f, 0.2f);
        Singleton<Stage>.Inst.player.MoveToPosition(tPos, true, EMoveSender.Player, null);
    }

    protected override void Init()
    {
        base.Init();
        FindRoad = false;
    }

    /// <summary>
    /// Uses the Hours and Minutes components, so 0h07m returns true, 0h03m does not, and any
    /// remaining hour counts.
    /// </summary>
    public bool CheckForRookieGuard()
    {
        foreach (var iData in this.m_ListReciveDanData)
        {
            TimeSpan sSpace = (iData.m_DateTime - Singleton<Role>.Inst.serverDateTime);
            if ((sSpace.Hours == 0 && sSpace.Minutes >= 5) || sSpace.Hours >= 1)
            {
                return true;
            }
      
        }

        return false;
    }

}

/// <summary>
/// Batch sizes returned by GetDanmuMoveInfo.
/// </summary>
public enum EDanmuMoveInfo
{
    Type_1 = 1,
    Type_2 = 2,
    Type_3 = 3,
}
