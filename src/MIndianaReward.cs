/*
 * Plays the reward sequence after a hunt or find. ReceiveProtocol_DisplayReward parses the shard
 * flag and one reward array per attempt into m_RewardDataList. It then calls SetRewardDisplay,
 * which fills the labels and up to ten bars but keeps them hidden. A coroutine waits for the page
 * to open, lays the bars out and slides them in one by one with a scroll step between them, and
 * only at the end reveals the labels and buttons. While m_IsEffectPlaying is true, the close and
 * redo handlers do nothing, and Init must run first to build the bars.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;


public class MIndianaReward : MonoBehaviour
{
    /// <summary> 最大存資料數量。 </summary>
    private const int Max_RewardBar_Num = 10;
    /// <summary> 獎勵格子量。 </summary>
    private const int RewardBar_SlotNum = 5;
    /// <summary> 顯示的獎勵條數。 </summary>
    private const int Max_Display_Num = 3;
    /// <summary> ScrollView 生成項目的 Prefix。 </summary>
    private const string RewardBar_ScrollViewObj_Prefix = "Reward_";
    /// <summary> RewardBar 滑入的音效代號。 </summary>
    private const ushort RewardBar_SlideInSound = 30054;


    #region Variable.
    /// <summary>
    /// Its item frames are created in InitScrollView, and its local position is the base used to
    /// lay out every bar during the effect.
    /// </summary>
    public GameObject m_RewardBarSampleObj;
    public UIScrollView m_RewardBarScrollView;
    private PanelStatRecorder m_RewardBarPanelRecord;

    // Default 底下的 UI。
    public UILabel m_LabelUIType;
    public UILabel m_LabelFindTimes;
    public UILabel m_LabelShardName;
    public UIButton m_BtnClose;
    public UILabel m_LabelClose;
    public UIButton m_BtnRedo;
    public UILabel m_LabelRedo;

    public UIIndiana m_UIIndiana;

    // Setting.
    public float Wait_UIOpenFin_Length = 1.0f;
    /// <summary>
    /// Timing of the effect: Wait_UIOpenFin_Length is waited once before any bar moves, each bar
    /// slides for RewardBar_EaseIn_Length and each scroll step lasts ScrollView_Scrolling_Length.
    /// </summary>
    public float RewardBar_EaseIn_Length = 0.35f;
    public float ScrollView_Scrolling_Length = 0.35f;
    public float ScrollView_SpringStrength = 6f;
    /// <summary>
    /// Only x is used; each bar keeps its own y and z when it starts sliding in from here.
    /// </summary>
    public UnityEngine.Vector3 RewardBar_StartPos = new Vector3(800f, 0f, 0f);
    public EaseType RewardEaseType = EaseType.EaseOutBounce;
    /// <summary> Sample Obj 的高度，作為捲動時的調整值。 </summary>
    public float RewardBar_SampleObjHeight = 118f;

    /// <summary>
    /// True from the start of ShowRewardEffect to its end; OnClick_CloseUI and OnClick_Redo return
    /// early while it is set.
    /// </summary>
    private bool m_IsEffectPlaying;
    /// <summary>
    /// Set from the reply before the labels are built. It picks the shard text and hides the redo
    /// button when a shard was obtained.
    /// </summary>
    private bool m_IsGetShard;

    /// <summary> 顯示的類型。 </summary>
    private EIndianaType m_ShowType;
    /// <summary> 顯示的 Shard item data。 </summary>
    private ItemData m_ShardItemData;
    /// <summary> 顯示的獎勵 List。 </summary>
    private List<MIndianaRewardBar> m_ShowRewardBarList;
    /// <summary> 獎勵資訊 List。 </summary>
    private List<IndianaRewardDataBar> m_RewardDataList;
    #endregion




    #region Init.
    public void Init()
    {
        InitData();

        InitUI();

        InitScrollView();
    }

    private void InitData()
    {
        // 中獎資料。
        m_RewardDataList = new List<IndianaRewardDataBar>();
    }

    private void InitUI()
    {
        m_LabelClose.text = Text.Get(116);      // "關閉"
    }

    private void InitScrollView()
    {
        m_RewardBarPanelRecord = new PanelStatRecorder(m_RewardBarScrollView.gameObject);

        #region Init RewardItemFrameList.
        MIndianaRewardBar _RewardBar = m_RewardBarSampleObj.GetComponent<MIndianaRewardBar>();
        // One frame is made per position sprite. Update_ScrollView indexes slots 0 to
        // RewardBar_SlotNum - 1, so the sample needs at least that many positions.
        _RewardBar.m_RewardItemFrameList = new UIItemFrame[_RewardBar.m_SpriteItemPos.Length];
        for (int i = 0; i < _RewardBar.m_SpriteItemPos.Length; i++)
        {
            // Create item frame for reward.
            GameObject _ItemFrameObj = UIs.GetUI<UIFrame>().GetItemFrameObj(true);
            UISprite _Sprite = _RewardBar.m_SpriteItemPos[i];

            _ItemFrameObj.SetActive(true);
            // Frames are named one-based (Item_1, Item_2, …), and each position sprite is hidden
            // once its frame has taken its size.
            _ItemFrameObj.FollowParent(_Sprite.gameObject, string.Format("Item_{0}", i+1));
            _RewardBar.m_RewardItemFrameList[i] = _ItemFrameObj.GetComponent<UIItemFrame>();
            _RewardBar.m_RewardItemFrameList[i].AdjustToSize(_Sprite);
            _Sprite.SetActive(false);
        }
        #endregion


        m_ShowRewardBarList = new List<MIndianaRewardBar>();
        // Max_RewardBar_Num (10) bars are requested; rewards beyond that stay in the data list but
        // get no bar.
        Function.GenerateObjsToScrollViewParent<MIndianaRewardBar>(
            Max_RewardBar_Num, m_RewardBarScrollView.gameObject, m_RewardBarSampleObj,
            EMovementDirection.Vertical, RewardBar_ScrollViewObj_Prefix, m_ShowRewardBarList
        );
    }
    #endregion




    #region Method.
    /// <summary> 設定顯示的 Reward list. </summary>
    public void SetRewardDisplay(EIndianaType iShowType, ItemData iShardItemData)
    {
        // The page is shown first while its labels, bars and buttons stay hidden until
        // ShowRewardEffect finishes.
        SwitchToSubUI();

        m_ShowType = iShowType;
        m_ShardItemData = iShardItemData;

        // Both updates read m_RewardDataList and m_IsGetShard, so these must already hold the
        // parsed reply.
        Update_UIDisplay();
        Update_ScrollView();

        m_RewardBarPanelRecord.RestoreToInit();

        StartShowReward();

        D.Log("ShowReward Fin.");
    }

    private void Update_UIDisplay()
    {
        #region Update Label_UIType.
        // Only Hunt uses text 318; Find and any other type use 317.
        m_LabelUIType.text = m_ShowType == EIndianaType.Hunt ? Text.Get(318) : Text.Get(317);
        #endregion


        #region Update LabelFindTimes.
        if (m_ShowType == EIndianaType.Hunt)
        {
            m_LabelFindTimes.text = Text.Get(549);
        }
        else if (m_ShowType == EIndianaType.Find)
        {
            m_LabelFindTimes.text = Text.Get(324);
        }

        // Appends the attempt count, zero-padded to two digits inside a red colour tag: 3 entries
        // give "[FF5555]03[-]".
        m_LabelFindTimes.text += string.Format("[FF5555]{0:00}[-]", m_RewardDataList.Count);

        // Every label and button set here is hidden, and Show_UIDisplay reveals them when the
        // effect ends.
        m_LabelFindTimes.SetActive(false);
        #endregion


        #region Update Label_GetShard.
        string _GetShardString = string.Empty;
        if (m_IsGetShard)
        {
            // Text 2291 is used when a shard was obtained and 2290 when not; both are formatted
            // with the shard's name.
            _GetShardString = string.Format(Text.Get(2291), Text.Get(m_ShardItemData.name));
        }
        else
        {
            _GetShardString = string.Format(Text.Get(2290), Text.Get(m_ShardItemData.name));
        }
        m_LabelShardName.text = _GetShardString;

        m_LabelShardName.SetActive(false);

        D.Log("_GetShardString : " + _GetShardString);
        #endregion


        #region Update Btn And Label Display.
        m_BtnClose.SetActive(false);

        m_LabelRedo.text = (m_ShowType == EIndianaType.Hunt) ? Text.Get(430) : Text.Get(431);
        m_BtnRedo.SetActive(false);
        #endregion
    }

    private void Show_UIDisplay()
    {
        m_LabelFindTimes.SetActive(true);
        m_LabelShardName.SetActive(true);
        m_BtnClose.SetActive(true);
        m_BtnRedo.SetActive(false == m_IsGetShard);     // 不取得物品時，才顯示。
    }

    /// <summary> 更新 ScrollView 的顯示内容。 </summary>
    private void Update_ScrollView()
    {
        int _Count = m_RewardDataList.Count;
        // Bars past the data count keep their earlier contents. Every bar ends this loop hidden,
        // and ShowRewardBarEaseIn later activates only the ones with data.
        for (int i = 0; i < m_ShowRewardBarList.Count; i++)
        {
            MIndianaRewardBar _RewardBar = m_ShowRewardBarList[i];

            if (i < _Count)
            {
                IndianaRewardDataBar _Data = m_RewardDataList[i];

                // 顯示第 N 次尋找寶物。
                _RewardBar.m_LabelNthTime.text =  string.Format(Text.Get(700088),    // "第{0}次尋求"
                    Extension.ToChineseNumber(i + 1));

                // 獎勵訊息。
                _RewardBar.m_LabelRewardMessage.text = string.Empty;


                // 顯示獎勵項目。
                int _RewardCount = _Data.RewardList.Length;
                // With 3 rewards, slots 0–2 are set and slots 3–4 are emptied; rewards past the
                // fifth are not shown.
                for (int j = 0; j < RewardBar_SlotNum; j++)
                {
                    if (j < _RewardCount)
                    {
                        ushort _RewardItemID = _Data.RewardList[j].itemId;
                        // The shown count is the reward's second parameter, cut to ushort.
                        ushort _RewardItemCount = (ushort)_Data.RewardList[j].parameters[1];

                        _RewardBar.m_RewardItemFrameList[j].SetIndianaRewardItem(
                            _RewardItemID, _RewardItemCount);
                    }
                    else
                    {
                        _RewardBar.m_RewardItemFrameList[j].SetEmpty();
                    }
                }
            }

            m_ShowRewardBarList[i].SetActive(false);
        }
    }

    private void StartShowReward()
    {
        CoroutineMgr.StartCoroutineEx(ShowRewardEffect());
    }

    private IEnumerator ShowRewardEffect()
    {
        // Player scrolling is off for the whole sequence so that dragging cannot interfere with
        // the scripted scroll.
        m_IsEffectPlaying = true;
        m_RewardBarScrollView.enabled = false;

        // 等打開UI動畫播完才進行中獎獎勵的動畫表演
        yield return new WaitForSeconds(Wait_UIOpenFin_Length);

        // 依序調整每個獎勵 bar 的位置。
        for (int i = 0; i < m_ShowRewardBarList.Count; i++)
        {
            // Each bar sits RewardBar_SampleObjHeight above the previous one, measured from the
            // sample: with 118, bar 2 is at the sample's y plus 236.
            Vector3 _ZeroChildPos = m_RewardBarSampleObj.transform.localPosition;
            float _YAdjust = RewardBar_SampleObjHeight * i;
            m_ShowRewardBarList[i].transform.localPosition = new Vector3(
                _ZeroChildPos.x, _ZeroChildPos.y + _YAdjust, _ZeroChildPos.z);
        }

        // Only bars with data are animated: with 12 rewards and 10 bars, 10 slide in.
        int _RewardCount = Mathf.Min(m_RewardDataList.Count, m_ShowRewardBarList.Count);
        for (int i = 0; i < _RewardCount; i++)
        {
            GameObject _RewardBarObj = m_ShowRewardBarList[i].gameObject;

            // Show reward Ease In.
            yield return CoroutineMgr.StartCoroutineEx(ShowRewardBarEaseIn(_RewardBarObj)).coroutine;

            // 如果是最後一格的話
            bool _IsLastData = (i==(_RewardCount-1));
            // With 3 rewards the order is slide 0, scroll, slide 1, scroll, slide 2, stop, which
            // gives one scroll fewer than slides. Each step waits on its nested coroutine, so
            // steps never overlap.
            if (_IsLastData)
            {
                // 最後一格滑入後不再捲動。
                break;
            }

            // Scrolling effect.
            yield return CoroutineMgr.StartCoroutineEx(ShowScrollingEffect()).coroutine;
        }

        // 4 or more rewards enable scrolling, and 3 or fewer leave it off. With no rewards both
        // loops are skipped and the UI appears right after the first wait.
        m_RewardBarScrollView.enabled = _RewardCount > Max_Display_Num;
        m_IsEffectPlaying = false;

        Show_UIDisplay();
        UIIndiana.CheckLevelUp();
    }

    private IEnumerator ShowRewardBarEaseIn(GameObject iTweenObj)
    {
        // Play sound.
        Audio.PlaySound(RewardBar_SlideInSound);

        // The bar keeps its laid-out y and z and slides horizontally from RewardBar_StartPos.x to
        // 0.
        Vector3 _ObjPos = iTweenObj.transform.localPosition;
        Vector3 _StartPos = new Vector3(RewardBar_StartPos.x, _ObjPos.y, _ObjPos.z);
        Vector3 _TargetPos = new Vector3(0f, _ObjPos.y, _ObjPos.z);
        iTweenObj.SetActive(true);
        iTweenObj.transform.localPosition = _StartPos;

        TweenParms _Parms = new TweenParms();
        _Parms.Prop("localPosition", _TargetPos);
        _Parms.Ease(RewardEaseType);
        _Parms.Delay(0f);
        // The tween itself is not awaited; the wait below uses the same length, so the next step
        // starts when the slide should end.
        HOTween.To(iTweenObj.transform, RewardBar_EaseIn_Length, _Parms);

        yield return new WaitForSeconds(RewardBar_EaseIn_Length);
    }

    /// <summary> ScrollView 往上滑的效果。 </summary>
    private IEnumerator ShowScrollingEffect()
    {
        Vector3 _ObjPos = m_RewardBarScrollView.transform.localPosition;
        // Moves the panel down one bar height from where it is now, e.g. from y 0 to -118, with
        // SpringPanel easing it there.
        Vector3 _EndPos = new Vector3(_ObjPos.x, _ObjPos.y - RewardBar_SampleObjHeight, _ObjPos.z);
        SpringPanel.Begin(m_RewardBarScrollView.gameObject, _EndPos, ScrollView_SpringStrength);

        // Waits a fixed time rather than until the spring settles.
        yield return new WaitForSeconds(ScrollView_Scrolling_Length);
    }
    #endregion




    #region UI SwitchAction.
    private void SwitchToSubUI()
    {
        // The sub entrance appears after 0.15 seconds, while this page shows at once.
        Function.DelayShowUI(m_UIIndiana.m_SubEntrance, 0.15f);
        gameObject.SetActive(true);

        m_UIIndiana.m_MainEntrance.SetActive(false);
    }
    #endregion




    #region UIEvent
    public void OnClick_CloseUI()
    {
        D.Log("OnClick_CloseUI.");

        if (m_IsEffectPlaying)
        {
            return;
        }

        m_UIIndiana.SwitchToMainUI(true);
    }

    public void OnClick_Redo()
    {
        D.Log("OnClick_Redo.");

        if (m_IsEffectPlaying)
        {
            return;
        }


        // 確認是否能量足夠。
        bool _IsEnergyEnough = UIs.GetUI<UIIndiana>().m_SelectFriendOrFoeUI.Query_IsEnergyEnough(
            EIndianaPlayMode.Play_Ten_Times);
        // Redo checks energy for Play_Ten_Times; if that fails, the no-energy prompt replaces the
        // ten-times request.
        if (false == _IsEnergyEnough)
        {
            UIObtain.Show_NoEnergy();
            return;
        }


        UIs.GetUI<UIIndiana>().m_SelectFriendOrFoeUI.Request_RedoTenTimes();
    }
    #endregion




    #region ProtocolMethod.
    /// <summary>
    /// Reads the take count, the shard flag, the reward count and then one reward array per entry,
    /// in that order. All of it must be parsed before SetRewardDisplay runs, because that call
    /// reads it.
    /// </summary>
    public void ReceiveProtocol_DisplayReward(EIndianaType iRewardType, ItemData iShardItemData, Packet iPacket)
    {
        // 確認有無取得碎片。
        byte _TakeCount = iPacket.Get<byte>();      // 中獎次數
        byte _IsGetShard = iPacket.Get<byte>();
        m_IsGetShard = Convert.ToBoolean(_IsGetShard);


        // 獎勵。
        byte _RewardCount = iPacket.Get<byte>();
        // Refilled in reply order, and the list order becomes the bar order.
        m_RewardDataList.Clear();
        for (int i = 0; i < _RewardCount; i++)
        {
            IndianaRewardDataBar _RewardDataBar = GetRewardDataBar(ref iPacket);
            m_RewardDataList.Add(_RewardDataBar);
        }


        // Set UIBoard.
        SetRewardDisplay(iRewardType, iShardItemData);

        #region Debug log.
        // Runs after the display is set up and logs each entry's rewards as one warning.
        for (int j = 0; j < m_RewardDataList.Count; j++)
        {
            RewardData[] _RewardData = m_RewardDataList[j].RewardList;
            string _DebugString = string.Format("RewardBar[{0}] - {1}", j, Environment.NewLine);
            for (int k = 0; k < _RewardData.Length; k++)
            {
                _DebugString += string.Format(
                    "Reward_{0} is _ \"{1}\" kind, id = {2} _ {3}",
                    k,
                    _RewardData[k].kind.ToString(),
                    _RewardData[k].itemId,
                    Environment.NewLine
                );
            }
            D.LogWarning(_DebugString);
        }
        #endregion
    }

    /// <summary>
    /// Reads one reward array from the shared packet, advancing it to the next entry.
    /// </summary>
    public static IndianaRewardDataBar GetRewardDataBar(ref Packet iPacket)
    {
        IndianaRewardDataBar _RewardData = new IndianaRewardDataBar()
        {
            RewardList = Function.GetRewardDataArray(ref iPacket)
        };
        return _RewardData;
    }
    #endregion
}
