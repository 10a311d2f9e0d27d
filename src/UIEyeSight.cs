/*
 * Screen wrapper around a UIMatching mini-game. On opening, daily flags decide whether an activity
 * intro and then a dialog run before the start tip appears. Tapping the tip background plays two
 * effects over three seconds and then starts the stage. The live score is read from the game
 * script, and the best score is mirrored into it through m_HistoryScore. ShowReward uses the best
 * score to pick a tier index, which it passes along with rewards stored by GetRewardData.
 */
using System;
using UnityEngine;
using Random = System.Random;

public class UIEyeSight : UIController
{
    [SerializeField] private GameObject m_GameTipObj;
    [SerializeField] private GameObject m_ShowTipBGObj;
    private RewardData[] m_RewardDataAy_Temp;

    [SerializeField] private UIMatching m_GameScript;

    public uint m_Score { get { return m_GameScript.m_TotleScore; } }
    public uint m_HistoryScore_HIDE = 0;    // 历史最高分。获取此值时使用 m_HistoryScore

    /// <summary>
    /// The setter also copies the value into the game script; writing m_HistoryScore_HIDE directly
    /// would leave that copy stale.
    /// </summary>
    public uint m_HistoryScore
    {
        get
        {
            return m_HistoryScore_HIDE;
        }
        set
        {
            m_HistoryScore_HIDE = value;
            m_GameScript.m_HistoryScore = m_HistoryScore_HIDE;
        }
    }
    // Use this for initialization
    private void Start()
    {
    }


    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);

        // If today's intro flag is unset, the intro UI opens and its callback continues toward the
        // tip; otherwise the tip shows at once.
        if (!Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (ushort)ERoleDailyBehaviorFlag.STAR_ACTIVITY_TIPS_HERO_EYE_SIGHT))
        {
            UIs.OpenUI<UIStar_Activities>(EActivityType.HeroEatHamburger, new UIStar_Activities.UIStarCallBack(UIActivitiesCallback));
        }
        else
        {
            ShowGameTip();
        }

        // Assigned only when empty, so an existing handler is kept when the screen opens again.
        if (null == UIEventListener.Get(m_ShowTipBGObj).onClick)
            UIEventListener.Get(m_ShowTipBGObj).onClick = OnShowTipBGClicked;
        m_GameScript.onOpen();
        // Rewards from an earlier visit are dropped, so ShowReward passes null until GetRewardData
        // supplies new ones.
        m_RewardDataAy_Temp = null;
    }

    protected override bool OnCloseUI(params object[] paramList)
    {
        m_GameScript.CloseUI();
        return base.OnCloseUI(paramList);
    }

    /// <summary>
    /// Runs after the intro UI. When the second daily flag is unset, a dialog shows first and its
    /// callback then shows the tip.
    /// </summary>
    void UIActivitiesCallback()
    {
        if (
            !Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray,
                (ushort) ERoleDailyBehaviorFlag.TIPS_HERO_EYE_SIGHT))
        {
            UIs.OpenUI<UIDialog>((ushort)30035, 0u, new UIDialog.UIDialogCallback(ShowGameTip), false);
        }
        else
        {
            ShowGameTip();
        }
    }

    public void OnShowTipBGClicked(GameObject iObj)
    {
        CoroutineMgr.StartCoroutineEx(ShowStartGame());
    }

    /// <summary>
    /// Hides the tip at once and plays the first effect and sound. The second effect follows 1.5
    /// seconds later, and the stage starts 1.5 seconds after that.
    /// </summary>
    System.Collections.IEnumerator ShowStartGame()
    {
        m_GameTipObj.SetActive(false);
        Effect.Play(5023, false, Consts.Unity_Layer_UI, this.transform, Vector3.zero, Vector3.zero, 1f, 1f, 0f, 0f, null, 0u, false, 0);
        Audio.PlaySound(3032);
        yield return new WaitForSeconds(1.5f);
        Effect.Play(5024, false, Consts.Unity_Layer_UI, this.transform, Vector3.zero, Vector3.zero, 1f, 1f, 0f, 0f, null, 0u, false, 0);
        yield return new WaitForSeconds(1.5f);
        m_GameScript.StageStartWait();
    }

    void ShowGameTip()
    {
        m_GameScript.SendTodayScore();
        m_GameTipObj.SetActive(true);
    }

    public void GetRewardData(RewardData[] i_RewardDataay)
    {
        m_RewardDataAy_Temp = i_RewardDataay;
    }


    public void Gold_Finger_AddScore(uint i_AddScore)
    {
        m_GameScript.Gold_Finger(i_AddScore);
    }
    /// <summary>
    /// Scans thresholds from the highest index down and takes the first one the best score meets.
    /// It passes that index plus one, or 0 when none is met. With thresholds 100, 200, 300 and a
    /// best score of 250, i stops at 1 and the page gets 2.
    /// </summary>
    public void ShowReward()
    {
        int ID_Index = 0;

        uint[] eyesight_id = Singleton<FeatsData>.Inst.GetFeatsData(EAchievementkind.EyesightFraction);
        for (int i = eyesight_id.Length - 1; i >= 0; i--)
        {
            if (m_HistoryScore >= eyesight_id[i])
            { 
                ID_Index = i+1; break; 
            }
        }
        UIs.GetUI<UIScores_Activities>().OpenRewardPage(m_RewardDataAy_Temp, ID_Index);
    }
    // Update is called once per frame
    void Update()
    {

    }
}
