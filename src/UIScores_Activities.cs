/*
 * Shows the result screen for four activity types: a score page with a progress bar and an
 * optional note about a beaten friend, then a reward page listing earned items and the activity's
 * title ladder. OnLoadComplete builds a pool of ten item frames and one title row per entry of the
 * longest list in UIStar_Activities.m_DicTitle. OnOpenUI resets the state and shows the score
 * page. OpenRewardPage switches to the reward page and starts the ShowItem coroutine, which
 * reveals items one at a time. Title progress is shared with UIStar_Activities through its static
 * m_DicTitle and m_IdsCount.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 活动奖励界面
/// </summary>
public class UIScores_Activities : UIController
{
	public delegate void GetRewardCallBack ();

    /// <summary>
    /// Pairs a pooled item frame with the TweenPosition that drops it into place when it is
    /// revealed.
    /// </summary>
    private struct ItemFrame
    {
        public UIItemFrame m_Item;
        public TweenPosition m_TweenPos;
    }

    /// <summary>
    /// One reward as it is announced: item id plus the count taken from the reward's second
    /// parameter.
    /// </summary>
    private struct Reward
    {
        public ushort m_ItemId;
        public uint m_Count;
    }

    /// <summary>
    /// Vertical spacing between title rows. TitleInit also uses it as the scroll step per title.
    /// </summary>
    private const int OneTitleHeigth = 70;

    public UILabel[] m_LabelReward;
    /// <summary>
    /// 临时标题
    /// </summary>
    public GameObject m_TmpTitleGbj;
    public UISlider m_SliderBar;
    /// <summary>
    /// 最高分数
    /// </summary>
    public UILabel[] m_LabelHighScore = new UILabel[2];

    private float m_Time = 0f;

    private GetRewardCallBack m_GetRewardCallBack;

    private List<Reward> m_ListRewardID = new List<Reward>();
    /// <summary>
    /// Fixed pool of ten frames, so OpenRewardPage can lay out at most ten rewards.
    /// </summary>
    private ItemFrame[] m_ArrayItem = new ItemFrame[10];

    /// <summary>
    /// Score thresholds for the four equal quarters of the progress bar, one array per activity.
    /// BarInit consumes them in order.
    /// </summary>
    private int[] m_StellScoreRange = new int[] { 500, 500, 2000, 12000 };
    private int[] m_AddScoreRange = new int[] { 15000, 15000, 35000, 135000 };
    private int[] m_EyeSighthtScoreRange = new int[] { 10000, 10000, 45000, 85000 };

    private EActivityType m_Type;

    public static readonly Color32 EffectColor = new Color32(255, 233, 159, 170);
    public static readonly Color32[] LabelColor = new Color32[3] { new Color32(247, 209, 82, 255), new Color32(244, 163, 85, 255), new Color32(131, 58, 4, 255)};

    public GameObject m_RewardPage;
    public GameObject m_GetScorePage;

    public GameObject m_BtnAgain;

    public UILabel m_LabelGetTitle;

    public UISprite m_SpriteGetTilte;

    public UILabel m_LabelActivityName;
    public UIPanel m_PanelScroview;

	/// <summary>
	/// One row per title. It is sized in OnLoadComplete to the longest title list cached at that
	/// moment.
	/// </summary>
	private MTitleManager[] m_TitleManager;

    //一进入小游戏的时候播放的文本
    public UILabel m_LabWinOther;
    public UITweener[] m_TweenWinOther;
    //一进入小游戏时播放的文本做动画时做过的次数
    private int m_OneCharTweenCount;
    //分数，根据计算得到的，用做额外奖励的条件
    private int m_Score;

	/// <summary>
	/// Parameters by position: activity type (boxed byte), high-score string, second score string,
	/// reward callback, friend name, friend score (uint). Any that are missing fall back to empty
	/// or zero.
	/// </summary>
	protected override void OnOpenUI(bool callByPrevius, object[] paramList)
	{
        m_Type = paramList.Length >= 1 ? (EActivityType)(byte)paramList[0] : 0;
        m_LabelHighScore[0].text = paramList.Length >= 2 ? (string)paramList[1] : string.Empty;
        // The same string parsed to a number. BarInit uses it up as it fills the bar.
        m_Score = paramList.Length >= 2 ? StringUtil.ToInt((string)paramList[1]) : 0;
        m_LabelHighScore[1].text = paramList.Length >= 3 ? Text.Get(231) + ":" + (string)paramList[2] : string.Empty;
        m_GetRewardCallBack = paramList.Length >= 4 ? (GetRewardCallBack)paramList[3] : null;
        string winkFriend = paramList.Length >= 5 ? (string)paramList[4] : string.Empty;
        uint winkFriendScore = paramList.Length >= 6 ? (uint)paramList[5] : 0u;
        m_ListRewardID.Clear();
        m_Time = 0f;
        // Makes sure the title ids for this activity are cached before the bar and title code
        // reads them.
        UIStar_Activities.CheckTitle(m_Type);
        base.OnOpenUI(callByPrevius, paramList);
        m_OneCharTweenCount = 0;

        switch (m_Type)
        {
            case EActivityType.PinJiu:
                m_LabelActivityName.text = Text.Get(305);
                break;
            case EActivityType.Steel:
                m_LabelActivityName.text = Text.Get(352);
                break;
            case EActivityType.ClickAddOne:
                m_LabelActivityName.text = Text.Get(435);
                break;
            case EActivityType.HeroEatHamburger:
                m_LabelActivityName.text = Text.Get(523);
                break;
            default:
                break;
        }
	
        // Hides frames left visible by a previous reward page. ShowItem turns them back on one by
        // one.
        for(int i=0;i<m_ArrayItem.Length;i++)
        {
            m_ArrayItem[i].m_Item.gameObject.SetActive(false);
        }

        ChangePage(true);

        BarInit();

        for (int j = 0; j < m_TweenWinOther.Length;j++ )
        {
            m_TweenWinOther[j].enabled = false;
            m_TweenWinOther[j].gameObject.SetActive(false);
        }

        // The friend banner only appears when a name was passed. Its second tween is started later
        // by OneCharFinish.
        if (winkFriend != string.Empty)
        {
            m_TweenWinOther[0].gameObject.SetActive(true);
            m_LabWinOther.text = string.Format(Text.Get(2279), winkFriend, winkFriendScore);
            PlayWinOtherTween(1);
        }
        
	}

    /// <summary>
    /// Runs once the prefab is loaded. It creates every item frame and title row that later calls
    /// only show, hide or fill.
    /// </summary>
    protected override void OnLoadComplete()
    {
        base.OnLoadComplete();

        Twenty.Inst.InitCubePicData();

        m_LabelGetTitle.effectColor = Consts.Achievement[0];

        Vector3 tmpItemPos = Vector3.zero;
        Vector3 localPos = Vector3.zero;
        Transform tmpObtainTitle = m_RewardPage.FindChild("Object/Obtain_title/Object");
        tmpItemPos = tmpObtainTitle.GetChild(0).transform.localPosition;

        UIFrame mFrame = UIs.GetUI<UIFrame>();
        float scal = 0.95f;
        // Grid step: 80 × 0.95 × 1.13 ≈ 85.9 units between frames, both across and down.
        float width = 80 * scal * 1.13f;
        int index1 = 0;
        int index2 = 0;
        for(int i=0;i<m_ArrayItem.Length;i++)
        {
            // Five frames per row: after index1 reaches 5 it wraps to 0 and the row counter moves
            // down, so slot 5 starts row two.
            if (index1 > 4)
            {
                index2++;
                index1 = 0;
            }

            m_ArrayItem[i].m_Item = mFrame.GetItemFrameObj(true, false, false, false, false, false, false).GetComponent<UIItemFrame>();
            m_ArrayItem[i].m_TweenPos = m_ArrayItem[i].m_Item.gameObject.AddComponent<TweenPosition>();

            tmpObtainTitle.AddChild(m_ArrayItem[i].m_Item.gameObject);
            m_ArrayItem[i].m_Item.LocalScale(new Vector3(scal, scal, scal));
            m_ArrayItem[i].m_Item.LocalPostion(new Vector3(tmpItemPos.x + width * (float)index1, tmpItemPos.y - index2 * width, 0f));

            localPos = m_ArrayItem[i].m_Item.transform.localPosition;
            // Each frame tweens from 5 units right and 20 units above its slot down into it, over
            // half a second.
            m_ArrayItem[i].m_TweenPos.from = new Vector3(localPos.x + 5f, localPos.y + 20f, 0f);
            m_ArrayItem[i].m_TweenPos.to = new Vector3(localPos.x, localPos.y, 0f);
            m_ArrayItem[i].m_TweenPos.duration = 0.5f;

            index1++;
        }

        tmpItemPos = m_TmpTitleGbj.transform.localPosition;
        GameObject tmpGbj;
        // Row count follows the longest cached title list, so any activity's list fits. An
        // activity cached after this point is not counted.
        int maxLength = 0;
        foreach (KeyValuePair<EActivityType, ushort[]> tmpKey in UIStar_Activities.m_DicTitle)
        {
            if (tmpKey.Value.Length > maxLength)
                maxLength = tmpKey.Value.Length;
        }
        // Row 0 reuses the template. Every other row is a clone placed OneTitleHeigth lower per
        // index.
        m_TitleManager = new MTitleManager[maxLength];
		for (int j = 0; j < m_TitleManager.Length;j++ )
		{
			if(j == 0)
			{
				m_TitleManager[j] = m_TmpTitleGbj.GetComponent<MTitleManager>();
			}
			else 
			{
				tmpGbj = GameObject.Instantiate(m_TmpTitleGbj) as GameObject;
				tmpGbj.name = "Title" + (j + 1).ToString();
				m_TmpTitleGbj.transform.parent.AddChild(tmpGbj.transform);
				tmpGbj.LocalScale(new Vector3(1f, 1f, 1f));
				tmpGbj.LocalPostion(new Vector3(tmpItemPos.x, tmpItemPos.y - OneTitleHeigth * j, 0f));
				m_TitleManager[j] = tmpGbj.GetComponent<MTitleManager>();
			}
		}
    }

    /// <summary>
    /// Shows exactly one of the two pages. The again button is hidden either way.
    /// </summary>
    private void ChangePage(bool iIsScorePage)
    {
        m_BtnAgain.SetActive(false);
        m_GetScorePage.SetActive(iIsScorePage);
        m_RewardPage.SetActive(!iIsScorePage);
    }

	/// <summary>
	/// 打开奖励界面
	/// </summary>
	/// <param name="iRewardData"></param>
	/// <param name="iCurrentIndex"></param>
	public void OpenRewardPage(RewardData[] iRewardData,int iCurrentIndex)
	{
        Audio.PlaySound(3031);

		//需要根据小游戏类型去记录目前游戏历史最高的称号，默认读取为0
        int maxCount = 0;
		// Index into UIStar_Activities.m_IdsCount. It must match that class's m_GamesTypes order:
		// PinJiu 0, Steel 1, ClickAddOne 2, HeroEatHamburger 3.
		int tmpTypeIndex = 0;
        //Ids分别对应小游戏的历史称号数据
        switch (m_Type)
        {
            case EActivityType.PinJiu:
			tmpTypeIndex = 0;
                break;
            case EActivityType.Steel:
			tmpTypeIndex = 1;
                break;
            case EActivityType.ClickAddOne:
			tmpTypeIndex = 2;
                break;
            case EActivityType.HeroEatHamburger:
			tmpTypeIndex = 3;
                break;
            default:
                break;
        }

		// Best title count recorded so far. It is raised only when the current result beats it,
		// and only then is a new title announced.
		maxCount = UIStar_Activities.m_IdsCount[tmpTypeIndex];
        bool isGetNewTitle = false;
        
        if(iCurrentIndex > maxCount)
		{
            UIStar_Activities.m_IdsCount[tmpTypeIndex] = iCurrentIndex;
            maxCount = iCurrentIndex;
            isGetNewTitle = true;
		}
		else
		{
            //没有拿到新称号
		}
        ChangePage(false);

        string tmpGetScore = string.Empty;
        string tmpLabel = string.Empty;
        switch (m_Type)
        {
            case EActivityType.PinJiu:
                tmpGetScore = Text.Get(237);
                tmpLabel = Text.Get(239);
                break;
            case EActivityType.Steel:
                tmpGetScore = Text.Get(560005);
                tmpLabel = Text.Get(560002);
                break;
            case EActivityType.ClickAddOne:
                tmpGetScore = Text.Get(560069);
                tmpLabel = Text.Get(384);
                break;
            case EActivityType.HeroEatHamburger:
                tmpGetScore = Text.Get(560069);
                tmpLabel = Text.Get(230);
                break;
            default:
                break;
        }
        

        TitleInit(maxCount, isGetNewTitle);
        m_LabelReward[0].text = tmpGetScore;
        m_LabelReward[1].text = tmpLabel;
        // Needs one to ten rewards, because it reads the frame of the last reward. The
        // earned-title label is placed 85 units below that frame's row.
        float tmpLastItemPosY = m_ArrayItem[iRewardData.Length - 1].m_Item.transform.localPosition.y;
        float tmpLabelGetTitlePosx = m_LabelGetTitle.transform.parent.localPosition.x;
        m_LabelGetTitle.transform.parent.localPosition = new Vector3(tmpLabelGetTitlePosx, tmpLastItemPosY - 85f, 0f);
        // Items appear over time. This method returns before the coroutine finishes.
        CoroutineMgr.StartCoroutineEx(ShowItem(iRewardData));
        
	}

    /// <summary>
    /// Steps through all ten slots at half-second intervals, so it runs about five seconds whatever
    /// the reward count. Slots beyond the data only wait.
    /// </summary>
    IEnumerator ShowItem(RewardData[] iDatas)
    {
        for(int i=0;i<m_ArrayItem.Length;i++)
        {
            if(i < iDatas.Length)
            {
                m_ArrayItem[i].m_Item.gameObject.SetActive(true);
                m_ArrayItem[i].m_Item.SetAwardItem(iDatas[i]);
                Reward _Data;
                _Data.m_ItemId = iDatas[i].itemId;
                // The count shown is the reward's second parameter.
                _Data.m_Count = iDatas[i].parameters[1];
                m_ListRewardID.Add(_Data);

                // The list is used as a one-item queue: the reward just added is announced as
                // "name x count" and removed at once.
                UIs.AddCenterMessage(Text.Get(Singleton<Data>.Inst.itemData[m_ListRewardID[0].m_ItemId].name) + "x" + m_ListRewardID[0].m_Count.ToString());
                m_ListRewardID.RemoveAt(0);
                Audio.PlaySound(3005);
                m_ArrayItem[i].m_TweenPos.enabled = true;
                m_ArrayItem[i].m_TweenPos.ResetToBeginning();
                m_ArrayItem[i].m_TweenPos.PlayForward();
            }
            // The wait follows every slot, including the last, which paces the reveal and drop
            // sound.
            yield return new WaitForSeconds(0.5f);
        }
    }

    /// <summary>
    /// 获得目前符合对应活动的最高称号
    /// </summary>
    /// <returns></returns>
    private int GetTitleIndex()
    {
        // Counts how many titles in the list are complete before the first incomplete one. Ids
        // missing from achievementData2 are skipped. For example, complete, complete, incomplete,
        // complete gives 2.
        int iIndex = 0;
        if (!UIStar_Activities.m_DicTitle.ContainsKey(m_Type))
        {
            D.Log("錯誤,未設置稱號");
            return 0;
        }
        for (int i = 0; i < UIStar_Activities.m_DicTitle[m_Type].Length; i++)
        {
            if (Singleton<Data>.Inst.achievementData2.ContainsKey(UIStar_Activities.m_DicTitle[m_Type][i]))
            {
                if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, Singleton<Data>.Inst.achievementData2[UIStar_Activities.m_DicTitle[m_Type][i]].CompleteMark))
                {
                    iIndex++;
                }
                else
                {
                    break;
                }
            }
        }
        return iIndex;
    }

    /// <summary>
    /// 称号初始化
    /// </summary>
    /// <param name="_CurrentTitleIndex">第几个称号</param>
    private void TitleInit(int _CurrentTitleIndex, bool iGetNewTitle)
    {
        if (!UIStar_Activities.m_DicTitle.ContainsKey(m_Type))
        {
            D.Log("錯誤,未設置稱號");
            return;
        }
        int tmpTitleCount = UIStar_Activities.m_DicTitle[m_Type].Length;

        // Base offset for the panel. The panel position and clipOffset always move by opposite
        // amounts, so the rows stay put on screen while the visible window scrolls.
        float A = 1f;

        //当前进行到的称号

        if (_CurrentTitleIndex > 1)
        {
            // For title index 3 this gives position y = −1 + 70 × 2 = 139 and clipOffset y = −139,
            // bringing the third row into view.
            m_PanelScroview.transform.localPosition = new Vector3(0, -A + (float)OneTitleHeigth * (float)(_CurrentTitleIndex - 1), 0);
            m_PanelScroview.clipOffset = new Vector2(0, A - (float)OneTitleHeigth * (float)(_CurrentTitleIndex - 1));
        }
        else
        {
            m_PanelScroview.transform.localPosition = new Vector3(0, -A, 0);
            m_PanelScroview.clipOffset = new Vector2(0, A);
        }
        Vector3 tmpPos = m_PanelScroview.transform.localPosition;
		// Rows past this activity's title count are hidden, because the row pool is sized for the
		// longest list.
		for (int i = 0; i < m_TitleManager.Length;i++ )
		{
            if (i > (tmpTitleCount - 1))
            {
                m_TitleManager[i].gameObject.SetActive(false);
                continue;
            }
            m_TitleManager[i].gameObject.SetActive(true);
            // A row is drawn as reached when its index is below the current title count. With
            // count 2, rows 0 and 1 are reached.
            if (_CurrentTitleIndex > i)
                m_TitleManager[i].Init(m_Type, Singleton<Data>.Inst.achievementData2[UIStar_Activities.m_DicTitle[m_Type][i]], true);
            else
                m_TitleManager[i].Init(m_Type, Singleton<Data>.Inst.achievementData2[UIStar_Activities.m_DicTitle[m_Type][i]], false);
		}

        // The earned-title block and its heading only show when OpenRewardPage found a new best.
        if(!iGetNewTitle)
        {
            m_LabelGetTitle.transform.parent.gameObject.SetActive(false);
            m_LabelReward[0].gameObject.SetActive(false);
        }
        else
        {
            m_LabelGetTitle.transform.parent.gameObject.SetActive(true);
            // Here _CurrentTitleIndex is at least 1, since it exceeded a stored count, so index −
            // 1 is the newest title earned.
            m_LabelGetTitle.text = Text.Get(Singleton<Data>.Inst.achievementData2[UIStar_Activities.m_DicTitle[m_Type][_CurrentTitleIndex - 1]].PicId);
            m_LabelGetTitle.color = Singleton<Data>.Inst.achievementData2[UIStar_Activities.m_DicTitle[m_Type][_CurrentTitleIndex-1]].GetColor();
            m_SpriteGetTilte.spriteName = Singleton<Data>.Inst.achievementData2[UIStar_Activities.m_DicTitle[m_Type][_CurrentTitleIndex - 1]].PicStr;
            m_LabelReward[0].gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Fills the bar only when a high score was passed. PinJiu is linear up to 50000, and the other
    /// three add 0.25 per quarter threshold passed.
    /// </summary>
    private void BarInit()
    {
        m_SliderBar.value = 0f;
        int[] lTempArray = null;
        float toBarSlider = 0.0f;
        // Any other activity type leaves both the array and the value unset, so the bar stays at
        // 0.
        if(m_LabelHighScore[0].text != string.Empty)
        {
            switch (m_Type)
            {
                case EActivityType.PinJiu:
                    // PinJiu reads the label text rather than m_Score. For example, 20000 gives
                    // 0.4.
                    toBarSlider = StringUtil.ToInt(m_LabelHighScore[0].text) / 50000f;
                    break;
                case EActivityType.ClickAddOne:
                    lTempArray = m_AddScoreRange;
                    break;
                case EActivityType.Steel:
                    lTempArray = m_StellScoreRange;
                    break;
                case EActivityType.HeroEatHamburger:
                    lTempArray = m_EyeSighthtScoreRange;
                    break;
            }
            if (lTempArray != null)
            {
                // Example for Steel with score 1500: 1500 > 500 gives 0.25 with 1000 left, 1000 >
                // 500 gives 0.5 with 500 left, then 500/2000/4 adds 0.0625, for 0.5625.
                for (int i = 0; i < lTempArray.Length; i++)
                {
                    if (m_Score > lTempArray[i])
                    {
                        toBarSlider += 0.25f;
                        m_Score -= lTempArray[i];
                    }
                    else
                    {
                        // A score equal to a threshold lands here and adds the full 0.25. A score
                        // above the total of all four thresholds leaves the bar at 1.
                        toBarSlider += (float)m_Score / (float)lTempArray[i] / 4.0f;
                        m_Score = 0;
                        break;
                    }
                }
            }
            m_SliderBar.value = toBarSlider;
        }
    }

    /// <summary>
    /// Closes the finished activity's screen and this one, then brings back the main interface and
    /// chat that UIStar_Activities closes.
    /// </summary>
    public void OnClick_RewardOK()
    {
        switch (m_Type)
        {
            case EActivityType.PinJiu:
                UIs.CloseUI<UIActivity_Pinjiu>();
                break;
            case EActivityType.Steel:
                UIs.CloseUI<UISteel>();
                break;
            case EActivityType.ClickAddOne:
				// Two of the activities also clear their UI stack entry before closing.
				UIs.ClearUIStack("UIClickAddOne");
                UIs.CloseUI<UIClickAddOne>();
                break;
            case EActivityType.HeroEatHamburger:
				UIs.ClearUIStack("UIEyeSight");
                UIs.CloseUI<UIEyeSight>();
                break;
            default:
                break;
        }
        UIs.CloseUI<UIScores_Activities>();
        UIs.OpenUI<UIMain_interface>();
        UIs.OpenUI<UIChat>();
    }

    /// <summary>
    /// Hands the reward request to the caller-supplied callback. Without one, the click does
    /// nothing.
    /// </summary>
    public void OnClick_GetReward()
    {
        if (m_GetRewardCallBack != null)
            m_GetRewardCallBack();
    }
    /// <summary>
    /// 活动是否开启
    /// </summary>
    /// <returns></returns>
    private bool ActivityOpen()
    {
        // Reports whether the activity is running at server time. A missing activity entry logs
        // and counts as closed.
        bool tmpFlag = false;
        if (!Singleton<Data>.Inst.m_DactivityData.ContainsKey((byte)m_Type))
        {
            D.Log("錯誤，請檢查");
            return false;
        }
        ActivityData tmpActivityData = Singleton<Data>.Inst.m_DactivityData[(byte)m_Type];
        // Start and end are built at minute precision. DateTime throws if the stored fields are
        // not a valid date.
        DateTime startTime = new DateTime(tmpActivityData.startYear, tmpActivityData.startMonth, tmpActivityData.startDay, tmpActivityData.startHour, tmpActivityData.startMinute, 0);
        DateTime endTime = new DateTime(tmpActivityData.endYear, tmpActivityData.endMonth, tmpActivityData.endDay, tmpActivityData.endHour, tmpActivityData.endMinute, 0);
        // DayOfWeek values run from 0 for Sunday to 6 for Saturday, each mapped to that day's
        // flag.
        switch ((int)Role.Inst.serverDateTime.DayOfWeek)
        {
            case 0:
                tmpFlag = tmpActivityData.weekFlag.sunday;
                break;
            case 1:
                tmpFlag = tmpActivityData.weekFlag.monday;
                break;
            case 2:
                tmpFlag = tmpActivityData.weekFlag.tuesday;
                break;
            case 3:
                tmpFlag = tmpActivityData.weekFlag.wednesday;
                break;
            case 4:
                tmpFlag = tmpActivityData.weekFlag.thursday;
                break;
            case 5:
                tmpFlag = tmpActivityData.weekFlag.friday;
                break;
            case 6:
                tmpFlag = tmpActivityData.weekFlag.saturday;
                break;
            default:
                break;
        }
        // All five checks must pass, including a daily hour window. For example, with startHour 10
        // and endHour 22, 22:30 on an allowed day inside the dates is closed.
        if (tmpFlag && Role.Inst.serverDateTime > startTime && Role.Inst.serverDateTime.Hour >= tmpActivityData.startHour && Role.Inst.serverDateTime < endTime && Role.Inst.serverDateTime.Hour < tmpActivityData.endHour)
        {
            return true;
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Each call replays the first banner tween. Only the first call also reveals and starts the
    /// second one.
    /// </summary>
    public void OneCharFinish()
    {
        m_OneCharTweenCount++;
        PlayWinOtherTween(1);
        if (m_OneCharTweenCount == 1)
        {
            m_TweenWinOther[1].gameObject.SetActive(true);
            PlayWinOtherTween(2);
        }
    }

    /// <summary>
    /// Takes a 1-based index. Values outside the tween array are ignored.
    /// </summary>
    private void PlayWinOtherTween(int iIndex)
    {
        int i = iIndex - 1;
        if (i < 0 || i >= m_TweenWinOther.Length)
            return;
        m_TweenWinOther[i].enabled = true;
        m_TweenWinOther[i].ResetToBeginning();
        m_TweenWinOther[i].PlayForward();
    }

    /// <summary>
    /// The timer only advances while rewards are queued, and drops back to zero after half a
    /// second.
    /// </summary>
    void Update()
    {
        if (m_ListRewardID.Count > 0)
            m_Time += Time.deltaTime;
        if (m_Time > 0.5f && m_ListRewardID.Count > 0)
        {
            m_Time = 0f;
        }
    }
}
