/*
 * Keeps the client's copy of the player's mailbox and draws one row of the letter list. Letter is
 * a singleton. SendGetMail stores whether the letter screen should open and then asks the server
 * for mail. SetMail rebuilds m_Mails from the full reply, and GetChangeStateProtocol applies later
 * read, claim and delete replies. Claimed attachments are gathered into m_CurRewardList and shown
 * in a popup. The selected letter is tracked through m_CurLetterID and m_CurIndex, which the
 * letter screen and the reply handlers share. MLetterData binds one MailData to its labels and
 * icons, and highlights the row when it is selected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Security.Cryptography;
using System.Collections.Generic;
using DTime = System.DateTime;

public class Letter : Singleton<Letter>
{
    #region MemberValue

    /// <summary>
    /// Id of the letter selected in the letter screen. It starts at -1, but both reset methods set
    /// it to 0. CheckOverTime(), RemoveOverTime and MLetterData.ChengeShowState read it.
    /// </summary>
    public int m_CurLetterID = -1;
    /// <summary>
    /// Row index passed to UILetter.GetLoopLeter when a read-state reply arrives. ReSetCurrentData
    /// sets it to -1.
    /// </summary>
    public int m_CurIndex;
    public MailData m_CurMailData = null;

    /// <summary>只限定 全部接收 or 單個接收 設定  (Server有提供 增加UI功能顯示) </summary>
    public EReceiveType m_eReceiveType = EReceiveType.Once;

    /// <summary>是否打開 UILetter </summary>
    public bool m_IsOpenUI = false;


    /// <summary>信件的道具資訊</summary>
    public RewardData[] m_CurRewardDataAry;

    /// <summary>信件清單 </summary>
    public Dictionary<int, MailData> m_Mails = new Dictionary<int, MailData>();

    /// <summary>
    /// Ids added by RecordHaveItemLetterId and removed by ComparisonItemLetterId.
    /// GetRecordHaveItemLetterCount reports how many remain.
    /// </summary>
    private List<int> m_RecordSendId = new List<int>();
    
    /// <summary>目前封包紀錄接收的道具</summary>
    public List<RewardData> m_CurRewardList = new List<RewardData>();

    /// <summary>
    /// Reused buffer that GetHaveItemsLetterID returns. Every caller gets this same list, and the
    /// next call clears and refills it.
    /// </summary>
    private List<int> m_HaveItemLetterId = new List<int>();

    public int MAX_ITEM_COUNT = 6;

    /// <summary>目前封包紀錄接收的道具</summary>
    public List<RewardData> m_CurItemList = new List<RewardData>();

    #endregion

    #region Socket Send

    /// <summary>
    /// Stores the flag and then sends the mail-list request. The reply reaches SetMail, which reads
    /// m_IsOpenUI to decide whether to open the letter screen.
    /// </summary>
    public void SendGetMail(bool iIsOpenUI)
    {
        m_IsOpenUI = iIsOpenUI;
        ClientSocket.Send(30, 1);
    }

    #endregion

    #region Socket Receive
    /// <summary>
    /// Reads the packet strictly in field order, because each Get consumes the next value. Any
    /// change to the server layout must be mirrored here in the same sequence.
    /// </summary>
    public void SetMail(Packet ipacket)
    {
        // The reply is a full snapshot of the mailbox, so clearing first drops mail the server no
        // longer sends.
        m_Mails.Clear();

        MailData _mail;

        // 信件數量
        ushort _count = ipacket.Get<ushort>();;
        // A count of 0 skips the loop and leaves the mailbox empty.
        for (int i = 0; i < _count; i++)
        {
            _mail = new MailData();
            _mail.Id = ipacket.Get<int>();          // 信件ID
            _mail.RoleID = ipacket.Get<int>();      // 收件人角色ID
            _mail.SenderName = ipacket.Get<string>();// 寄件人角色名稱
            _mail.AttachKind = ipacket.Get<byte>(); // 信件附加物資類型

            // 附加物資資料
            for (int j = 0; j < _mail.RewardDataAry.Length; j++)
            {
                // The number of reward slots read comes from the length of the RewardDataAry that
                // MailData creates, not from the packet. Every mail carries that many slots, each
                // a kind followed by two uint values.
                _mail.RewardDataAry[j].kind = ipacket.Get<EReward>(EReward.EReward_Min);   // 獎勵種類：最小值, 無獎勵  = EReward.EReward_Min
                int _kindType = (byte)_mail.RewardDataAry[j].kind;
                // Each slot gets a fresh two-element array: item id first, then count.
                _mail.RewardDataAry[j].parameters = new uint[2];
                _mail.RewardDataAry[j].parameters[0] = ipacket.Get<uint>();   // 獎勵參數：物品種類
                _mail.RewardDataAry[j].parameters[1] = ipacket.Get<uint>();   // 獎勵參數：物品數量
            }

            // State arrives as an int and is cast straight to EMailState without a range check.
            _mail.State = (EMailState)ipacket.Get<int>(); // 信件狀態
            _mail.Title = ipacket.Get<string>(); // 字串。信件主旨。
            _mail.TitleID = ipacket.Get<uint>(); // 0   = 舊的信件封包fill0 ，走的字串；
                                                 // 500 = 信件選項id，走字串表
            _mail.Content = ipacket.Get<string>(); // 信件內容
            _mail.ContentID = ipacket.Get<uint>(); // 0   = 舊的信件封包fill0 ，走的字串；
                                                   // 500 = 信件選項id，走字串表
            _mail.ActiveYear = ipacket.Get<byte>(); // 信件出現年份 
            // Each date part of the appear and expire times is sent as a single byte.
            _mail.ActiveMon = ipacket.Get<byte>(); // 信件出現月份
            _mail.ActiveDay = ipacket.Get<byte>(); // 信件出現日
            _mail.ActiveHour = ipacket.Get<byte>(); // 信件出現時
            _mail.ActiveMin = ipacket.Get<byte>(); // 信件出現分
            _mail.ActiveSec = ipacket.Get<byte>(); // 信件出現秒
            _mail.DisableYear = ipacket.Get<byte>(); // 信件過期年份
            _mail.DisableMon = ipacket.Get<byte>(); // 信件過期月份
            _mail.DisableDay = ipacket.Get<byte>(); // 信件過期日
            _mail.DisableHour = ipacket.Get<byte>(); // 信件過期時
            _mail.DisableMin = ipacket.Get<byte>(); // 信件過期分
            _mail.DisableSec = ipacket.Get<byte>(); // 信件過期秒

            // Dictionary.Add throws if the same id appears twice in one packet.
            m_Mails.Add(_mail.Id, _mail);
        }

        // The unread badge is refreshed after the rebuild, and only if the main UI exists.
        var _tMainUI = UIs.GetUI<UIMain>();
        if (_tMainUI != null)
        {
            _tMainUI.UpdateMailDot(Singleton<Letter>.Inst.GetUnreadLetterCount());
        }

        // If the player asked to open mail and the box is empty, a message is shown instead of the
        // screen. The flag is cleared so later refreshes do not react.
        if (_count == 0 && m_IsOpenUI)
        {
            UIs.AddCenterMessage("目前沒有信件", false);
            m_IsOpenUI = false;
            return;
        }

        // The screen opens once for this request, and the flag is cleared so later mail-list
        // replies only refresh it.
        if (m_IsOpenUI)
        {
            UIs.OpenUI<UILetter>();
            m_IsOpenUI = false;
            return;
        }

        // For refreshes not started by the player, the letter screen is redrawn only when it is
        // already visible.
        var _tLetterUI = UIs.GetUI<UILetter>();
        if (_tLetterUI != null && _tLetterUI.isVisible)
        {
            _tLetterUI.UpdateUI();
        }
    }

    /// <summary>
    /// Returns true only when server time is strictly after the mail's DisableTime, so equal times
    /// count as still valid. The id must be in m_Mails, because GetMail returns null for unknown
    /// ids.
    /// </summary>
    public bool CheckOverTime(int iID)
    {
        MailData _tdata = GetMail(iID);
        if ((Singleton<Role>.Inst.serverDateTime).CompareTo(_tdata.DisableTime) > 0)   // 結束時間
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Same rule as the overload, but applied to the selected letter m_CurLetterID.
    /// </summary>
    public bool CheckOverTime()
    {
        MailData _tdata = GetMail(m_CurLetterID);
        if ((Singleton<Role>.Inst.serverDateTime).CompareTo(_tdata.DisableTime) > 0)   // 結束時間
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// The letter screen is touched only when RemoveMail actually removed something. It is used
    /// without a null check, so UILetter must exist when this runs.
    /// </summary>
    public void RemoveOverTime()
    {
        if (RemoveMail(m_CurLetterID))
        {
            var _tLetterUI = UIs.GetUI<UILetter>();
            ReSetCurrentData();
            _tLetterUI.UpdateUI();
            _tLetterUI.ContentControl(false);
        }
    }
    

    /// <summary>
    /// Empties the list of recorded ids.
    /// </summary>
    public void ClearRecordSendId()
    {
        m_RecordSendId.Clear();
    }

    public void RecordHaveItemLetterId(int iId)
    {
        m_RecordSendId.Add(iId);
    }
    public int GetRecordHaveItemLetterCount()
    {
        return m_RecordSendId.Count ;
    }

    /// <summary>
    /// Drops entries equal to iId from the recorded ids.
    /// </summary>
    public void ComparisonItemLetterId(int iId)
    {
        for(int i = 0; i < m_RecordSendId.Count; i++)
        {
            if(m_RecordSendId[i] == iId)
            {
                m_RecordSendId.Remove(m_RecordSendId[i]);
            }
        }
    }

    /// <summary>
    /// Handles the server reply to a state change. The first byte is the result code. On success it
    /// is followed by a success count, one shared new state, and then ids. iIsHaveAttach tells the
    /// handler whether the request claimed attachments, and that changes the rest of the packet
    /// layout. The unread badge is updated at the end for every result code, so UIMain must exist.
    /// </summary>
    public void GetChangeStateProtocol(Packet iPacket, bool iIsHaveAttach )
    {
        byte _cant = iPacket.Get<byte>();
        var _tLetterUI = UIs.GetUI<UILetter>();
        var _tMainUI = UIs.GetUI<UIMain>();
        switch (_cant)
        {
            case 1: // 成功
                byte _keyByte;
                int _tMailId;
                int _tFailCount;
                byte _failByte;
                EFailMailState _tState;

                // All ids in one reply share the single state byte read next.
                ushort _tCount = iPacket.Get<ushort>(); // 成功信件數量
                byte _byte = iPacket.Get<byte>(); // 信件狀態
                EMailState _tMailState = (EMailState)_byte;

                switch (_tMailState)
                {
                    case EMailState.ReadNonGain:
                    case EMailState.ReadGain:
                        // Each id gets its state set in the model. The list row changed is always
                        // the one at m_CurIndex, for every id in the reply.
                        for(int i = 0; i < _tCount; i++)
                        {
                            int _id = iPacket.Get<int>(); // 信件ID
                            SetMailState(_id, _tMailState);
                           Singleton<Letter>.Inst.GetMail(_id).State = _tMailState;
                            MLetterData _loopData = _tLetterUI.GetLoopLeter(m_CurIndex);
                            _loopData.m_State = _tMailState;
                        }
                        break;
                    case EMailState.Invisible: // 刪除(不可視)
                        // Cleared first so that only rewards from this reply are collected and
                        // shown.
                        m_CurRewardList.Clear();

                        // With attachments, how many success and failure records follow depends on
                        // m_eReceiveType.
                        if (iIsHaveAttach)
                        {
                            switch (Singleton<Letter>.Inst.m_eReceiveType)
                            {
                                case EReceiveType.Once:

                                    // Once mode carries at most one success id. GetMailRewardData
                                    // must run before RemoveMail, because it looks the mail up in
                                    // m_Mails.
                                    if (_tCount != 0)
                                    {
                                        _tMailId = iPacket.Get<int>();
                                        GetMailRewardData(_tMailId);
                                        Singleton<Letter>.Inst.RemoveMail(_tMailId);

                                        UIs.AddCenterMessage(Text.Get(440007), false);  //「領取成功。」
                                    }

                                    // A nonzero key byte means one failure record follows: an int
                                    // id and a reason byte. On expiry, the mail removed is
                                    // m_CurLetterID rather than the id read.
                                    _keyByte = iPacket.Get<byte>();
                                    if (_keyByte != 0)
                                    {
                                        _tFailCount = iPacket.Get<int>();
                                        _failByte = iPacket.Get<byte>();// 領取信件附件失敗的原因
                                        _tState = (EFailMailState)_failByte;
                                        // OverTime deletes the mail locally. Any other reason
                                        // shows the bag-full message.
                                        if ( _tState == EFailMailState.OverTime)
                                        {
                                            RemoveMail(Singleton<Letter>.Inst.m_CurLetterID);
                                            UIs.AddCenterMessage("信件已過期", false); 
                                        }
                                        else
                                        {
                                            UIs.AddCenterMessage("Server訊息背包已滿", false); 
                                        }
                                    }

                                    // The popup opens only when something succeeded and the
                                    // collected list is not empty. A Hero attachment, or a lucky
                                    // bag whose itemIds are all 0, collects nothing, so no popup
                                    // appears.
                                    if (_tCount != 0)
                                    {
                                        // Copied into an array so UIObtain gets a snapshot that
                                        // the next reply's Clear does not empty.
                                        m_CurRewardDataAry = new RewardData[m_CurRewardList.Count];
                                        m_CurRewardList.CopyTo(m_CurRewardDataAry);

                                        if (m_CurRewardDataAry.Length != 0)
                                        {
                                            UIs.OpenUI<UIObtain>(m_CurRewardDataAry, UIObtain.EIntent.GetReward); 
                                        }
                                    }
                                    break;
                                // All mode reads every success id in order, and then the key byte
                                // counts the failure records. For example, with 3 successes and a
                                // key of 2, the packet holds 3 ints, then a byte, then 2 pairs of
                                // an int and a byte.
                                case EReceiveType.All:

                                    if (_tCount != 0)
                                    {
                                        for (int i = 0; i < _tCount; i++)
                                        {
                                            _tMailId = iPacket.Get<int>();
                                            GetMailRewardData(_tMailId);
                                            Singleton<Letter>.Inst.RemoveMail(_tMailId);
                                        }
                                        UIs.AddCenterMessage(Text.Get(440007), false); //「領取成功。」
                                    }

                                    _keyByte = iPacket.Get<byte>();
                                    bool _dataOverTime = false;
                                    bool _signOverTime = false;
                                    if (_keyByte != 0)
                                    {
                                        for (int i = 0; i < _keyByte; i++)
                                        {
                                            _tFailCount = iPacket.Get<int>();
                                            _failByte = iPacket.Get<byte>();// 領取信件附件失敗的原因
                                            _tState = (EFailMailState)_failByte;

                                            if (_tState == EFailMailState.OverTime)
                                            {
                                                // In All mode each expired failure removes its own
                                                // id.
                                                RemoveMail(_tFailCount);
                                                _dataOverTime = true;
                                            }
                                            else
                                            {
                                                _signOverTime = true;
                                            }
                                        }                                        
                                    }

                                    // The partial-expiry message and the popup appear only if at
                                    // least one mail succeeded.
                                    if (_tCount != 0)
                                    {
                                        if(_dataOverTime)
                                        {
                                            UIs.AddCenterMessage("部分信件已過期", false);
                                        }
                                        m_CurRewardDataAry = new RewardData[m_CurRewardList.Count];
                                        m_CurRewardList.CopyTo(m_CurRewardDataAry);
                                        if (m_CurRewardDataAry.Length != 0)
                                        {
                                            UIs.OpenUI<UIObtain>(m_CurRewardDataAry , UIObtain.EIntent.GetReward);
                                        }
                                    }
                                    break;
                            }
                        }
                        else
                        {
                            // Plain deletions carry only ids, which are removed locally.
                            for(int i = 0; i < _tCount; i++)
                            {
                                int _mailId = iPacket.Get<int>();
                                Singleton<Letter>.Inst.RemoveMail(_mailId);
                            }
                        }

                        // After any delete or claim reply, the selection is cleared, the list is
                        // redrawn and the content panel is closed. UILetter must exist at this
                        // point.
                        Singleton<Letter>.Inst.ReSetCurrentData();
                        _tLetterUI.UpdateUI();
                        _tLetterUI.ContentControl(false);

                        break;
                }
                break;
            // Codes 2 and 3 only log. Other codes do nothing beyond the badge update.
            case 2: // 信件數量有誤
                D.Log("失敗, 信件數量有誤");
                break;
            case 3: // 信件狀態有誤
                D.Log("失敗, 信件狀態有誤");
                break;
        }
        _tMainUI.UpdateMailDot(GetUnreadLetterCount());
    }

    /// <summary>根據 ID 分析該 郵件 附檔</summary>
    public void GetMailRewardData(int iID)
    {
        // Appends to m_CurRewardList without clearing it, because the caller clears. The mail must
        // exist in m_Mails. Common mail keeps its own slots, Lucky mail expands its bag's rewards,
        // and Hero mail adds nothing.
        MailData _tdata = GetMail(iID);

        switch ((EAttachKind)_tdata.AttachKind)
        {
            case EAttachKind.Common:
                ItemData _tItemData = null;
                for (int i = 0; i < _tdata.RewardDataAry.Length; i++)
                {
                    // TryGetValue comes first, so _tItemData is set before its kind is read. Slots
                    // whose itemId is 0, unknown items and Hero items are skipped.
                    if (Singleton<Data>.Inst.itemData.TryGetValue(_tdata.RewardDataAry[i].itemId, out _tItemData)
                        && _tdata.RewardDataAry[i].itemId != 0
                        && _tItemData.kind != EItem.Hero)
                    {
                        m_CurRewardList.Add(_tdata.RewardDataAry[i]);
                    }
                }
                break;
            case EAttachKind.Lucky:
                ushort _tId = 0;
                for (int i = 0; i < _tdata.RewardDataAry.Length; i++)
                {
                    // The bag id is the first nonzero parameters[0]. If every slot is zero, id 0
                    // is looked up.
                    if (_tdata.RewardDataAry[i].parameters[0] != 0)
                    {
                        // The cast keeps only the low 16 bits, so a parameter above 65535 wraps to
                        // a different bag id.
                        _tId = (ushort)_tdata.RewardDataAry[i].parameters[0];
                        break;
                    }
                }
                if (Singleton<Data>.Inst.luckyBagData.ContainsKey((ushort)_tId))
                {
                    LuckyBagData _tluckyBagData = Singleton<Data>.Inst.luckyBagData[(ushort)_tId];
                    // Only bag rewards with a nonzero itemId are added.
                    for (int i = 0; i < _tluckyBagData.rewards.Length; i++)
                    {
                        if (_tluckyBagData.rewards[i].itemId != 0)
                        {
                            m_CurRewardList.Add(_tluckyBagData.rewards[i]);
                        }
                    }
                }
                break;
            case EAttachKind.Hero: //英雄
                break;
        }
    }
   
    /// <summary>英雄 ID 轉換獎勵檔案</summary>
    public RewardData HeroIdToRewardData(uint iHeroId)
    {
        // Builds a one-count item reward whose id is the hero id plus a fixed offset: hero 12
        // becomes item 43012.
        RewardData _tData;
        _tData = new RewardData();
        _tData.kind = EReward.Item;
        _tData.parameters[0] = iHeroId + 43000;
        _tData.parameters[1] = 1;
        return _tData;
    }

    /// <summary>
    /// Returns true only when m_Mails has no entries.
    /// </summary>
    public bool IsHaveMail()
    {
        if (m_Mails.Count == 0) return true;
        return false;
    }
    #endregion

    #region*Manager Mail*

    /// <summary>
    /// Clears the mailbox and the selection. Unlike ReSetCurrentData, it leaves m_CurIndex and the
    /// reward lists as they are.
    /// </summary>
    public void ReSet()
    {
        m_Mails.Clear();
        m_CurLetterID = 0;
        m_CurMailData = null;
        m_CurItemList.Clear();
    }

    /// <summary>
    /// Keeps the mailbox and clears only the selection, setting the id to 0 and the index to -1.
    /// </summary>
    public void ReSetCurrentData()
    {
        m_CurLetterID = 0;
        m_CurMailData = null;
        m_CurItemList.Clear();
        m_CurIndex = -1;
    }

    /// <summary>
    /// 依ID取得信件
    /// </summary>
    public MailData GetMail(int iID)
    {
        // Returns null for unknown ids, so callers that dereference the result need the id to
        // exist.
        return m_Mails.ContainsKey(iID) ? m_Mails[iID] : null;
    }

    /// <summary>
    /// 依ID取得信件內容
    /// </summary>
    public string GetContent(int iID)
    {
        // A nonzero ContentID returns a placeholder that carries the id instead of looked-up text.
        // For example, 500 gives "500 (信件內容讀字串表)". An unknown mail id gives a fixed message.
        if (m_Mails.ContainsKey(iID))
        {
            if (m_Mails[iID].ContentID != 0)
            {
                return m_Mails[iID].ContentID + " (信件內容讀字串表)";
            }
            return m_Mails[iID].Content;
        }
        return "無此信件內容資料";
    }

    /// <summary>
    /// 依ID設定信件狀態
    /// </summary>
    public void SetMailState(int iID, EMailState iState)
    {
        // Unknown ids are ignored silently.
        if (m_Mails.ContainsKey(iID))
        {
            m_Mails[iID].State = iState;
        }
    }

    /// <summary>
    /// 依ID刪除信件
    /// </summary>
    public bool RemoveMail(int iID)
    {
        // Returns false when the id was not present, and RemoveOverTime depends on that result.
        return m_Mails.Remove(iID);
    }

    /// <summary>
    /// 取得信件附帶物資
    /// </summary>
    /// <returns>返回「信件附帶物資」陣列 (如:藥水，一組)</returns>
    public List<RewardData> GetMailItems(int iID)
    {
        // Each call returns a new list. Unknown ids give an empty list, and slots whose itemId is
        // 0 are left out.
        List<RewardData> _list = new List<RewardData>();
        if (m_Mails.ContainsKey(iID))
        {
            for (int i = 0; i < m_Mails[iID].RewardDataAry.Length; i++)
            {
                if (m_Mails[iID].RewardDataAry[i].itemId != 0)
                {
                    _list.Add(m_Mails[iID].RewardDataAry[i]);
                }
            }
        }
        return _list;
    }

    /// <summary> 取得信件獎勵品 </summary>
    public RewardData[] GetMailReward(int iId)
    {
        // A known id returns the mail's own array, so changes to it affect the stored mail. An
        // unknown id returns a new array of 6 default entries.
        RewardData[] _mData = new RewardData[6];
        if (m_Mails.ContainsKey(iId))
        {
            return m_Mails[iId].RewardDataAry;
        }
        return _mData;
    }

    /// <summary> 取得有資訊的信件ID集合 </summary>
    public List<int> GetHaveItemsLetterID()
    {
        // Selects mails whose IsHaveAttach is true, whatever the reward kinds are.
        m_HaveItemLetterId.Clear();
        foreach (var item in m_Mails.Keys)
        {
            if (m_Mails[item].IsHaveAttach)
            {
               m_HaveItemLetterId.Add(item);
            }
        }

        return m_HaveItemLetterId;
    }

    /// <summary> 取得有道具的信件的ID集合 </summary>
    public List<int> GetOnlyVauleMailIdList()
    {
        // Attached mails with no Item-kind reward. Hero attachments count as value-only, because
        // IsMailAttachOnlyVaule defaults to true.
        List<int> _v = new List<int>();
        foreach (var _k in m_Mails.Keys)
        {
            if (m_Mails[_k].IsHaveAttach && IsMailAttachOnlyVaule(m_Mails[_k]))
            {
                _v.Add(_k);
            }
        }
        return _v;
    }

    /// <summary> 取得有道具的信件的ID集合 </summary>
    public List<int> GetHaveItemMailIdList()
    {
        // Attached mails with at least one Item-kind reward. Hero attachments and unknown lucky
        // bags are excluded, because IsMailHaveItem defaults to false.
        List<int> _v = new List<int>();
        foreach (var _k in m_Mails.Keys)
        {
            if (m_Mails[_k].IsHaveAttach && IsMailHaveItem(m_Mails[_k]))
            {
                _v.Add(_k);
            }
        }
        return _v;
    }

    /// <summary> [過期]信件清單</summary>
    public List<int> CheckMail()
    {
        List<int> _overTime = new List<int>();
        MailData _tdata = null;
        foreach (var _k in m_Mails.Keys)
        {
            _tdata = m_Mails[_k];

            switch ((EAttachKind)_tdata.AttachKind)
            {
                case EAttachKind.Common:
                    break;
            }

          
        }

        return _overTime;
    }

    /// <summary> 是不是沒道具 </summary>
    private bool IsOnlyVaule(RewardData[] iRewards)
    {
        // True when no entry has kind Item, so an empty array gives true.
        bool _sign = true;
        for (int i = 0; i < iRewards.Length; i++)
        {
            if (iRewards[i].kind == EReward.Item)
            {
                _sign = false;
                break;
            }
        }
        return _sign;
    }

    /// <summary> 附件是不是只有價值 </summary>
    public bool IsMailAttachOnlyVaule(MailData iMailData)
    {
        // Lucky mail reads the bag id from slot 0 only. An unknown bag logs a warning and still
        // returns true, as do attach kinds without a case.
        bool _sign = true;
        switch ((EAttachKind)iMailData.AttachKind)
        {
            case EAttachKind.Lucky:
                ushort _id = (ushort)iMailData.RewardDataAry[0].parameters[0];
                LuckyBagData _data;
                if (Singleton<Data>.Inst.luckyBagData.TryGetValue(_id, out _data))
                {
                    _sign = IsRewardsOnlyVaule(_data.rewards);
                }
                else
                {
                    D.LogWarning("福袋ID錯誤 無此福袋資料 = " + _id);
                }
                break;
            case EAttachKind.Common:
                _sign = IsRewardsOnlyVaule(iMailData.RewardDataAry);
                break;
        }

        return _sign;
    }
       
   /// <summary>
   /// Counts only Item-kind entries. Two Item entries and one entry of another kind give 2.
   /// </summary>
   public int GetRewardsItemCount(RewardData[] iRewards)
    {
        int _count = 0;
        for (int i = 0; i < iRewards.Length; i++)
        {
            if (iRewards[i].kind == EReward.Item)
            {
                _count += 1;
            }
        }
        return _count;
    }

    /// <summary> 依信件ID，獲得該信件有幾個道具數量 </summary>
    public int GetMailItemCount(int iMailId)
    {
        // Returns 0 for an unknown mail, an unknown lucky bag, or an attach kind other than Lucky
        // or Common.
        MailData _mailData = GetMail(iMailId);
        if (_mailData == null) 
        {
            return 0;
        }

        RewardData[] _reawards = null;
        switch ((EAttachKind)_mailData.AttachKind)
        {
            case EAttachKind.Lucky:
                ushort _tId = (ushort)_mailData.RewardDataAry[0].parameters[0];
                LuckyBagData _tdata;
                if(Singleton<Data>.Inst.luckyBagData.TryGetValue(_tId, out _tdata))
                {
                    _reawards = _tdata.rewards;
                }
                break;
            case EAttachKind.Common:
                _reawards = _mailData.RewardDataAry;
                break;
        }
        return _reawards == null ? 0 : GetRewardsItemCount(_reawards);
    }

    /// <summary>
    /// Returns 0 when the bag id is not in the table.
    /// </summary>
    public int GetLuckyBagItemCount(ushort iLuckyBadId)
    {
        int _count = 0;
        LuckyBagData _bagData;
        if (Singleton<Data>.Inst.luckyBagData.TryGetValue(iLuckyBadId, out _bagData))
        {
            for (int i = 0; i < _bagData.rewards.Length; i++)
            {
                if (_bagData.rewards[i].kind == EReward.Item)
                {
                    _count += 1;
                }
            }
        }
        return _count;
    }

    /// <summary>
    /// Mirrors IsMailAttachOnlyVaule but defaults to false: an unknown bag logs a warning and
    /// returns false.
    /// </summary>
    public bool IsMailHaveItem(MailData iMailData)
    {
        bool _sign = false;
        switch ((EAttachKind)iMailData.AttachKind)
        {
            case EAttachKind.Lucky:
                ushort _id = (ushort)iMailData.RewardDataAry[0].parameters[0];
                LuckyBagData _data;
                if (Singleton<Data>.Inst.luckyBagData.TryGetValue(_id, out _data))
                {
                    _sign = IsRewardHaveItem(_data.rewards);
                }
                else
                {
                    D.LogWarning("福袋ID錯誤 無此福袋資料 = " + _id);
                }
                break;
            case EAttachKind.Common:
                _sign = IsRewardHaveItem(iMailData.RewardDataAry);
                break;
        }

        return _sign;
    }

    /// <summary> 是不是沒道具 </summary>
    private bool IsRewardsOnlyVaule(RewardData[] iRewardDatas)
    {
        // True when no entry has kind Item. It stops at the first Item found.
        bool _sign = true;
        for (int i = 0; i < iRewardDatas.Length; i++)
        {
            if (iRewardDatas[i].kind == EReward.Item)
            {
                _sign = false;
                break;
            }
        }
        return _sign;
    }


    /// <summary> 是不是有道具 </summary>
    private bool IsRewardHaveItem(RewardData[] iRewardDatas)
    {
        // False for an empty array, and true as soon as one Item-kind entry is found.
        bool _sign = false;
        for (int i = 0; i < iRewardDatas.Length; i++)
        {
            if (iRewardDatas[i].kind == EReward.Item)
            {
                _sign = true;
                break;
            }
        }
        return _sign;
    }

    /// <summary>
    /// 取得未讀信件數量
    /// </summary>
    public byte GetUnreadLetterCount()
    {
        // The counter is a byte, and C# arithmetic is unchecked by default, so it wraps: 256
        // unread letters would be reported as 0.
        byte _iKey = 0;
        foreach (var _k in m_Mails.Keys)
        {
            if (m_Mails[_k].State == EMailState.Unread)
            {
                _iKey += 1;
            }
        }

        return _iKey;
    }



    /// <summary>
    /// 取得信件數量
    /// </summary>
    public int GetMailCount()
    {
        return m_Mails.Count;
    }


    /// <summary> 取得「信件數」詞彙 ex: 30 / 50 </summary>
    public string GetMailCountShowWord()
    {
        // Shows the current count against a fixed capacity of 50. With 30 mails, the arguments are
        // "30" and "50".
        return string.Format(Text.Get(440003), m_Mails.Count.ToString(), "50");    // 信件庫 {0}/{1}
    }

    /// <summary>
    /// Returns icon 0 when the item id is not in the table.
    /// </summary>
    public ushort GetItemIconFromData(ushort iItemId)
    {
        if (Singleton<Data>.Inst.itemData.ContainsKey(iItemId))
        {
            return Singleton<Data>.Inst.itemData[iItemId].icon;
        }

        return 0;
    }
    #endregion
}

/// <summary>
/// One row of the letter list. Init must run before SetData or the m_IsOnOpen setter, because both
/// use the child references Init looks up.
/// </summary>
public class MLetterData : MonoBehaviour
{
    #region MemberValue

    public int m_Index = 0;

    /// <summary>
    /// Sprite used for the row background and button while the row is selected.
    /// </summary>
    private string LETTER_TARGET_ICON = "button_007_D";

    private string LETTER_NORMAL_ICON = "button_007_N";

    private bool IsOnOpen = false;

    private UISprite m_Background;

    private UIButton m_Btn;

    /// <summary>
    /// Public copy of the private flag. Unity shows public fields in the Inspector.
    /// </summary>
    public bool m_ShowIsOpen = false;   // 測試用

    public int m_ID;
    public GameObject m_Animation;
    public GameObject m_DoneObj;
    public GameObject m_NewObj;
    public UILabel m_LabTitle;
    public UILabel m_LabDate;
    public bool m_IsRead;
    public EMailState m_State;
    public GameObject m_ReadingObj;
    public UILabel m_LabId;

    /// <summary>
    /// Setting the flag swaps the background sprite and the button's normal and hover sprites
    /// between the selected and normal names.
    /// </summary>
    public bool m_IsOnOpen
    {
        get
        {
            return IsOnOpen;
        }
        set
        {
            IsOnOpen = value;
            m_ShowIsOpen = IsOnOpen;
            if (IsOnOpen)
            {
                m_Background.spriteName = LETTER_TARGET_ICON;
                m_Btn.normalSprite = LETTER_TARGET_ICON;
                m_Btn.hoverSprite = LETTER_TARGET_ICON;
            }
            else
            {
                m_Background.spriteName = LETTER_NORMAL_ICON;
                m_Btn.normalSprite = LETTER_NORMAL_ICON;
                m_Btn.hoverSprite = LETTER_NORMAL_ICON;
            }
        }
    }
    #endregion
    // Use this for initialization
    public void Init()
    {
        // Children are found by name. Two of them are called Background: the one directly under
        // this object becomes m_ReadingObj and starts hidden, and the one under Animation becomes
        // the sprite that m_IsOnOpen swaps.
        m_Animation = Extension.FindChild(this, "Animation").gameObject;
        m_LabTitle = Extension.FindChild(m_Animation, "Lab_Title").GetComponent<UILabel>();
        m_LabDate = Extension.FindChild(m_Animation, "Lab_Date").GetComponent<UILabel>();
        m_DoneObj = Extension.FindChild(m_Animation, "DoneIcon").gameObject;
        m_NewObj = Extension.FindChild(m_Animation, "NewIcon").gameObject;
        m_ReadingObj = Extension.FindChild(this, "Background").gameObject;
        m_ReadingObj.SetActive(false);
        m_Background = Extension.FindChild(m_Animation, "Background").GetComponent<UISprite>();
        m_Btn = GetComponent<UIButton>();
        m_LabId = Extension.FindChild(m_Animation, "Lab_Id").GetComponent<UILabel>();
    }

    public void SetData(MailData iMailData)
    {
        m_ID = iMailData.Id;
       // The id label is always hidden when data is bound.
       Extension.SetActive(m_LabId , false);

        // A nonzero TitleID is looked up in the string table. 0 means the raw Title string is
        // used.
        if (iMailData.TitleID != 0)
        {
            m_LabTitle.text = Text.Get(iMailData.TitleID);   // 信件主題 取字串
        }
        else
        {
              m_LabTitle.text = iMailData.Title;
        }

        // The date shown is the expiry time. Month, day, hour and minute are padded to two digits,
        // so month 3 prints as 03.
        m_LabDate.text = string.Format(Text.Get(440014),
                                        iMailData.DisableTime.Year.ToString(),    // {0}.年
                                        iMailData.DisableTime.Month.ToString("00"),    // {1}.月
                                        iMailData.DisableTime.Day.ToString("00"),    // {2}.日
                                        iMailData.DisableTime.Hour.ToString("00"),    // {3}.時
                                        iMailData.DisableTime.Minute.ToString("00")     // {4}.分
                                );    // 過期日 {0}/{1}/{2} {3}:{4}, (0 年 1 月 2 日 3 時 4 分)

        // m_State must be stored before ChengeShowState, because its first check reads m_State.
        m_State = iMailData.State;
        ChengeShowState(m_State);
    }

    /// <summary>
    ///  改變顯示狀態
    /// </summary>
    /// <param name="iState"></param>
    public void ChengeShowState(EMailState iState)
    {
        // If this row is the selected letter and its stored state is Unread, both icons are hidden
        // whatever iState is.
        if (m_ID == Singleton<Letter>.Inst.m_CurLetterID && m_State == EMailState.Unread) //  does not Effect to new state  changing         
        {
            m_DoneObj.SetActive(false);
            m_NewObj.SetActive(false);
            return;
        }

        switch (iState)
        {
            case EMailState.Unread: // 未讀
                m_DoneObj.SetActive(false);
                m_NewObj.SetActive(true);
                break;
            case EMailState.ReadNonGain: // 已讀, 有獎品尚未領取
            case EMailState.ReadGain: // 已讀, 獎品領取
                m_DoneObj.SetActive(true);
                m_NewObj.SetActive(false);
                break;
            // Invisible leaves both icons as they were.
            case EMailState.Invisible: // 不可視
                break;
        }
    }
}
