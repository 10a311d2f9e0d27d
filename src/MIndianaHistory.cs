/*
 * Shows the player's history records as a list of up to twenty bars. Init must run once first: it
 * creates the data list, sets the label texts and builds the bars from a sample that already holds
 * a hero frame. ShowHistory switches to this page, resets the scroll panel and sends a history
 * request. The reply arrives in ReceiveProtocol_HistoryPack, which parses each record, classifies
 * it through Query_HistoryType and calls Refresh_History to fill, show or hide the bars.
 * m_RecordDataList is the state that parsing and display share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;


public class MIndianaHistory : MonoBehaviour
{
    /// <summary> 顯示的紀錄條數。 </summary>
    private const int Max_Display_Num = 4;
    /// <summary> 最大儲存紀錄數量。 </summary>
    private const int Record_Max_StoreNum = 20;
    /// <summary> ScrollView 生成項目的 Prefix。 </summary>
    private const string Record_ScrollViewObj_Prefix = "Record_";
    /// <summary> 顯示成功紀錄 Sprite 的 SpriteName。 </summary>
    private const string Success_SpriteName = "ICON_073";
    /// <summary> 顯示失敗紀錄 Sprite 的 SpriteName。 </summary>
    private const string Fail_SpriteName = "ICON_072";


    #region Variable.
    public GameObject m_RecordBarSampleObj;
    public UIScrollView m_RecordBarScrollView;
    /// <summary>
    /// Created in InitScrollView and used by ShowHistory to put the panel back to its recorded
    /// start state, so Init must run before ShowHistory.
    /// </summary>
    private PanelStatRecorder m_RecordBarPanelRecord;

    // 記錄 UI。
    public UILabel m_LabelRecord;

    // Default 底下的 UI。
    public UIButton m_BtnClose;
    public UILabel m_LabelClose;

    public UIIndiana m_UIIndiana;

    /// <summary> 顯示的紀錄 List。 </summary>
    private List<MIndianaHistoryRecordBar> m_ShowRecordList;
    /// <summary>
    /// Holds the records from the latest reply only, because it is cleared when each reply starts.
    /// Its order is the display order, and only the first Record_Max_StoreNum entries get a bar.
    /// </summary>
    private List<ReocrdBarData> m_RecordDataList;




    /// <summary> 紀錄的類型。 </summary>
    public enum EHistoryType
    {
        /// <summary>
        /// Each value is also the text ID of the message template that Refresh_History passes to
        /// Text.Get, and names that begin with Success select the success icon. Renaming or
        /// renumbering a member therefore changes both the text and the icon.
        /// </summary>
        Success_Hunt = 2136,
        Success_Defense = 2275,

        Fail_HuntLose = 2137,
        Fail_HuntGetNothing = 2139,
        Fail_LostNothing = 2140,
        Fail_LostShard = 2141,

        Success_Find = 2135,
        Success_Help = 2317,
        Success_HelpGetShard = 5138,
        Success_HelpGetTwoShard = 5139,

        Fail_Find = 2138,

        /// <summary>
        /// Returned when the type is neither Hunt nor Find; its name does not begin with Success,
        /// so it gets the fail icon.
        /// </summary>
        Undefine = 2196,
    }


    /// <summary> 紀錄的日期類型。 </summary>
    private enum EHistoryDateType
    {
        Today = 300,
        TheDayBeforeYesterday = 301,
    }




    /// <summary> 紀錄顯示的資料。 </summary>
    public class ReocrdBarData
    {
        /// <summary>
        /// Built from the separate date and time bytes of the reply, not from its timestamp field.
        /// </summary>
        public DateTime RecordTime;
        /// <summary>
        /// An ID that is not found in item data gives an empty shard name in the message.
        /// </summary>
        public ushort ShardItemID;
        public string OtherPlayerName;
        public EHistoryType HistoryType;
    }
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
        // 紀錄資料。
        m_RecordDataList = new List<ReocrdBarData>();
    }

    private void InitUI()
    {
        m_LabelClose.text = Text.Get(116);  // "關閉"
        m_LabelRecord.text = Text.Get(290); // "紀錄"
    }

    private void InitScrollView()
    {
        m_RecordBarPanelRecord = new PanelStatRecorder(m_RecordBarScrollView.gameObject);

        #region Init RecordBar.
        // The sample bar gets its hero frame before it is passed to GenerateObjsToScrollViewParent
        // below. The placeholder avatar sprite is then hidden, because the frame has taken its
        // place and size.
        MIndianaHistoryRecordBar _RecordBar = m_RecordBarSampleObj.GetComponent<MIndianaHistoryRecordBar>();
        GameObject _HeroFrameObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();

        _HeroFrameObj.SetActive(true);
        _HeroFrameObj.FollowParent(_RecordBar.m_SpritePlayerAvatarPos.gameObject, "Hero_");
        _RecordBar.m_PLayerHeroFrame = _HeroFrameObj.GetComponent<UIHeroFrame>();
        _RecordBar.m_PLayerHeroFrame.AdjustToSize(_RecordBar.m_SpritePlayerAvatarPos);
        _RecordBar.m_SpritePlayerAvatarPos.SetActive(false);
        #endregion


        m_ShowRecordList = new List<MIndianaHistoryRecordBar>();
        // Record_Max_StoreNum (20) bars are requested here, and that number caps how many records
        // can ever be shown.
        Function.GenerateObjsToScrollViewParent<MIndianaHistoryRecordBar>(
            Record_Max_StoreNum, m_RecordBarScrollView.gameObject, m_RecordBarSampleObj,
            EMovementDirection.Vertical, Record_ScrollViewObj_Prefix, m_ShowRecordList
        );
    }
    #endregion




    #region Method.
    public void ShowHistory()
    {
        // The bars keep their earlier contents until the reply arrives and Refresh_History runs.
        SwitchToSubUI();

        m_RecordBarPanelRecord.RestoreToInit();

        #region Send Msg For Get History.
        // Only sends the request; ReceiveProtocol_HistoryPack fills in the records later.
        SendProtocol_GetHistory();
        #endregion
    }

    private void Refresh_History()
    {
        MIndianaHistoryRecordBar _RecordBar;
        ReocrdBarData _RecordBarData;
        // Walks every bar, not every record. With 7 records, bars 0–6 are filled and shown and
        // bars 7–19 are hidden; records past the twentieth are never displayed.
        for (int i = 0; i < m_ShowRecordList.Count; i++)
        {
            _RecordBar = m_ShowRecordList[i];

            if (i < m_RecordDataList.Count)
            {
                _RecordBarData = m_RecordDataList[i];

                _RecordBar.m_LabelTime.text = Query_ConvertedDateTimeString(_RecordBarData.RecordTime);
                bool _ContainsItemData = Singleton<Data>.Inst.itemData.ContainsKey(_RecordBarData.ShardItemID);
                // The type's numeric value is the template's text ID; {0} receives the other
                // player's name and {1} the shard name.
                string _StringTemplate = Text.Get((uint)_RecordBarData.HistoryType);
                string _ShardName = _ContainsItemData ? Text.Get(Singleton<Data>.Inst.itemData[_RecordBarData.ShardItemID].name) : string.Empty;
                string _Message = string.Format(_StringTemplate, _RecordBarData.OtherPlayerName, _ShardName);
                _RecordBar.m_LabelMessageContent.text = _Message;

                // Chosen by the enum member's name: Success_Help gives Success_SpriteName, while
                // Fail_Find or Undefine give Fail_SpriteName.
                bool _IsHistoryType_Sucess = _RecordBarData.HistoryType.ToString().StartsWith("Success");
                _RecordBar.m_SpriteIcon.spriteName = _IsHistoryType_Sucess ? Success_SpriteName : Fail_SpriteName;

                _RecordBar.m_PLayerHeroFrame.SetPlayRoleInfo();

                _RecordBar.SetActive(true);
            }
            else
            {
                _RecordBar.SetActive(false);
            }
        }


        // With 5 records the view scrolls; with exactly 4 it stays fixed.
        bool _EnableScrollView = m_RecordDataList.Count > Max_Display_Num;
        m_RecordBarScrollView.enabled = _EnableScrollView;
    }

    /// <summary>
    /// 將紀錄的日期轉成 Client 顯示格式。
    /// e.g. "2013.5.16"
    /// </summary>
    private string Query_ConvertedDateTimeString(DateTime iDateTime)
    {
        // There is no zero padding and the time of day is dropped: 16 May 2013 gives "2013.5.16".
        string _DateTime = string.Format("{0}.{1}.{2}",
            iDateTime.Year, iDateTime.Month, iDateTime.Day);

        return _DateTime;
    }

    /// <summary> 判斷紀錄的類型。 </summary>
    public static EHistoryType Query_HistoryType(
        bool iIsActive, EIndianaType iIndianaType, bool iIsFightWin, bool iIsGetShard)
    {
        // Stays Undefine when iIndianaType matches neither branch. Each pair of if / if-not checks
        // acts like an if/else, so for Hunt or Find exactly one assignment wins.
        EHistoryType _HistoryType = EHistoryType.Undefine;

        if (iIsActive)  // 主動的。
        {
            // Active Hunt: a lost fight gives Fail_HuntLose whatever iIsGetShard is. Active Find
            // ignores iIsFightWin.
            if (iIndianaType == EIndianaType.Hunt)
            {
                if (iIsFightWin)
                {
                    if (iIsGetShard) // 主動玩家 Get shard.
                    {
                        _HistoryType = EHistoryType.Success_Hunt;   // "搶奪了神秘人{0}身上的{1}碎片"
                    }
                    if (!iIsGetShard)  // 主動玩家 Get nothing.
                    {
                        _HistoryType = EHistoryType.Fail_HuntGetNothing;  // "挑戰了神秘人{0}，但是什麼也沒有搶到"
                    }
                }
                if (!iIsFightWin)
                {
                    _HistoryType = EHistoryType.Fail_HuntLose;    // "挑戰神秘人{0}	失敗"
                }
            }
            if (iIndianaType == EIndianaType.Find)
            {
                if (iIsGetShard)  // 主動玩家 Get shard.
                {
                    _HistoryType = EHistoryType.Success_Find;   // "尋己知彼，在{0}那裡尋找到了{1}碎片"
                }
                if (!iIsGetShard)  // 主動玩家 Get nothing.
                {
                    _HistoryType = EHistoryType.Fail_Find;   // "尋己知彼，在{0}那裡什麼也沒搜尋到"
                }
            }
        }

        // Passive Hunt: a won fight gives Success_Defense whatever iIsGetShard is. A lost passive
        // Find gives the same Fail_Find as an active one.
        if (!iIsActive) // 被動的。
        {
            if (iIndianaType == EIndianaType.Hunt)
            {
                if (iIsFightWin)
                {
                    _HistoryType = EHistoryType.Success_Defense; // "從神秘人{0}身上搶奪{1}碎片，神秘人{0}防守成功，損失{1}積分"
                }
                if (!iIsFightWin)
                {
                    if (iIsGetShard)  // 被動玩家 Get shard.
                    {
                        _HistoryType = EHistoryType.Fail_LostShard;   // "遭神秘人{0}搶奪，損失{1}碎片及{2}積分"
                    }
                    if (!iIsGetShard)  // 被動玩家 Get nothing.
                    {
                        _HistoryType = EHistoryType.Fail_LostNothing;   // "遭神秘人{0}搶奪，損失{1}積分"
                    }
                }
            }
            if (iIndianaType == EIndianaType.Find)
            {
                if (iIsFightWin)
                {
                    if (iIsGetShard)  // 被動玩家 Get shard.
                    {
                        _HistoryType = EHistoryType.Success_HelpGetShard;   // "神秘人{0}尋找到{1}碎片"
                    }
                    if (!iIsGetShard)  // 被動玩家 Get nothing.
                    {
                        _HistoryType = EHistoryType.Success_Help;   // "神秘人{0}尋找物品，沒有找到碎片"
                    }
                }
                if (!iIsFightWin)
                {
                    _HistoryType = EHistoryType.Fail_Find;   // "尋己知彼，在{0}那裡什麼也沒搜尋到"
                }
            }
        }


        // These five warnings are written on every call, so a reply with 20 records logs 100
        // lines.
        D.LogWarning("---Print 暫代 Log.---");
        D.LogWarning("iIsActive    : " + iIsActive);
        D.LogWarning("iIndianaType : " + iIndianaType);
        D.LogWarning("iIsFightWin  : " + iIsFightWin);
        D.LogWarning("iIsGetShard  : " + iIsGetShard);
        return _HistoryType;
    }
    #endregion




    #region ProtocolMethod.
    private void SendProtocol_GetHistory()
    {
        Packet _Packet = new Packet();

        ClientSocket.Send(Message.MsgType.HiddenTreasure, (byte)EProtocol_ShardSub.HiddenTreasureAllRecord);
    }

    /// <summary>
    /// Reads the reply strictly in field order, including fields that are never stored, so that
    /// each record starts at the right offset. The count is one byte, so at most 255 records arrive
    /// and at most 20 are shown.
    /// </summary>
    public void ReceiveProtocol_HistoryPack(Packet iPacket)
    {
        m_RecordDataList.Clear();

        byte _Count_History = iPacket.Get<byte>();
        for (int i = 0; i < _Count_History; i++)
        {
            EIndianaType _Type = (EIndianaType)iPacket.Get<byte>();

            bool _TypeFlag = Convert.ToBoolean(iPacket.Get<byte>());

            // 礦石碎片ID。
            ushort _ItemID = iPacket.Get<ushort>();

            // 時戳 for 時間。
            uint _Time = iPacket.Get<uint>();

            // 對方名字。
            string _TargetName = iPacket.Get<string>();

            // Boss碎片ID
            ushort _BossItemID = iPacket.Get<ushort>();

            // Boss碎片數量
            uint _MineralCount = iPacket.Get<uint>();

            bool _Win = Convert.ToBoolean(iPacket.Get<byte>());

            #region Query Client Log.
            bool _IsActive = Convert.ToBoolean(iPacket.Get<byte>());

            // 取得時間。
            byte _Year = iPacket.Get<byte>();
            byte _Month = iPacket.Get<byte>();
            byte _Day = iPacket.Get<byte>();
            byte _Hour = iPacket.Get<byte>();
            byte _Minute = iPacket.Get<byte>();
            byte _Second = iPacket.Get<byte>();
            // The year byte is an offset from 2000: bytes 13, 5, 16, 9, 30, 0 give 16 May 2013
            // 09:30:00. A month or day out of range makes the DateTime constructor throw, which
            // ends parsing before Refresh_History runs.
            DateTime _RecordTime = new DateTime(2000 + _Year, _Month, _Day, _Hour, _Minute, _Second);
            #endregion

            // Fill data.
            ReocrdBarData _Data = new ReocrdBarData();
            _Data.RecordTime = _RecordTime;
            _Data.ShardItemID = _ItemID;
            _Data.OtherPlayerName = _TargetName;
            // Argument order: _TypeFlag fills iIsFightWin and _Win fills iIsGetShard.
            _Data.HistoryType = Query_HistoryType(_IsActive, _Type, _TypeFlag, _Win);
            m_RecordDataList.Add(_Data);
        }

        Refresh_History();
    }
    #endregion




    #region UI SwitchAction.
    private void SwitchToSubUI()
    {
        m_UIIndiana.m_SubEntrance.SetActive(true);
        gameObject.SetActive(true);

        m_UIIndiana.m_MainEntrance.SetActive(false);
    }
    #endregion




    #region UIEvent.
    /// <summary>
    /// Clears the history-log flag and returns to the main view, passing false to SwitchToMainUI
    /// where MIndianaReward passes true.
    /// </summary>
    public void OnClick_CloseHistoryPage()
    {
        UIs.GetUI<UIIndiana>().SetHasHistoryLog(false);
        UIs.GetUI<UIIndiana>().SwitchToMainUI(false);
    }
    #endregion
}
