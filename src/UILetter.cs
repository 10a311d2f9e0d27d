/*
 * Drives the in-game mail screen: it lists mails, shows the selected mail's text and attachments,
 * and sends read, claim and hide requests. On load it builds the recycled letter rows, hooks the
 * buttons, creates six attachment frames and sets the fixed texts. Each time the screen opens,
 * UpdateUI copies mail IDs from the Letter singleton, sorts them and resizes the row loop.
 * Clicking a row stores the current letter in the Letter singleton, fills the content area through
 * UpDateContent and UpdateItemns, and reports a first read. UpdateItemns sets m_IsHaveItem, which
 * later decides whether the claim/hide button claims attachments or hides the mail.
 */
#region

using System;
using System.Collections.Generic;
using UnityEngine;

#endregion

/// <summary>
/// UILetter
/// 書信介面
/// </summary>
public class UILetter : UIController
{
    /// <summary>
    /// Written by the OnClick_System, OnClick_Auction and OnClick_Heroes handlers.
    /// </summary>
    private ELetterType m_NowLetterType; //紀錄當前分類

    public UIScrollView m_ContentScrollView;
    public GameObject m_BtnSystemObj;
    public GameObject m_BtnTrashOrGetObj;
    public UILabel m_LabTrashOrGet;
    public GameObject m_BtnReceiveObj;
    public GameObject m_BtnPreviousObj;

    /// <summary>
    /// Vertical pitch between letter rows, set in InitLetterLoop from the row sprite height.
    /// </summary>
    private int LETTER_TABLE_H;
    public UIScrollViewEx m_LetterLoop;
    public GameObject m_LetterObj;
    public UISprite m_SpriteLetter;

    public GameObject m_ContentObj;
    public UILabel m_LabContent;
    public GameObject m_ItemsObj;

    public UILabel m_LabTitle;
    public UILabel m_LabSystem;
    public UILabel m_LabLetterContent;
    public UILabel m_LabGetAll;
    public UILabel m_LabMailCount;

    public UIPanel m_ContentPanel;
    public GameObject m_BottomLeft;
    public GameObject m_BottomRight;

    /// <summary>
    /// Number of pooled row objects given to the loop; SetAllState walks exactly this many.
    /// </summary>
    public const int MAX_TABLE_COUNT = 8;
    /// <summary>
    /// Number of attachment frames built by InitIteams; UpdateItemns indexes frames by reward
    /// position, so reward arrays are expected to hold at most this many entries.
    /// </summary>
    public const int MAX_ITEM_COUNT = 6;
    /// <summary>
    /// Set by UpdateItemns and read by OnClick_TrashOrGet to choose between claiming and hiding the
    /// current mail.
    /// </summary>
    private bool m_IsHaveItem;
    /// <summary>
    /// Bag ID taken from the last lucky reward slot with a nonzero parameter, and passed to
    /// UIPropsFudai on click.
    /// </summary>
    private uint m_LuckyBagID;
    /// <summary>
    /// Local position the content scroll view springs to whenever a new letter is shown.
    /// </summary>
    private Vector3 SPRING_TARGET_POS = new Vector3(247, -8, 0);
    /// <summary>
    /// Label height at or above which the content scroll view is enabled.
    /// </summary>
    private int CONTENT_LABLE_HIGHT = 260;
    private float SPRING_TARGET_X = 247;
    /// <summary>
    /// Row components, passed by ref to the loop's Init; the reading-icon methods walk this list.
    /// </summary>
    public List<MLetterData> m_Letter_List = new List<MLetterData>();
    /// <summary>
    /// Mail IDs in display order; a row's data index maps to a mail ID through this list.
    /// </summary>
    private List<int> m_MailsIdList = new List<int>();
    /// <summary>
    /// Attachment frames; this list and m_ItemBkList share indexes, one entry per frame.
    /// </summary>
    private List<GameObject> m_ItemObjList = new List<GameObject>();
    private List<UISprite> m_ItemBkList = new List<UISprite>();
    /// <summary>
    /// Bottom bar position when the mail has attachments; m_ExtendBottomPos is the lower position
    /// used when it has none.
    /// </summary>
    private Vector3 m_OriBottomPos = new Vector3(249, -105, 0);
    private Vector3 m_ExtendBottomPos = new Vector3(249, -190, 0);
    /// <summary>
    /// Sprite name and colour pairs: the first pair marks a filled reward slot, the second an empty
    /// one.
    /// </summary>
    private string HAVE_ITEM_BK = "Backplane_004";
    private string NO_ITEN_BK = "Backplane_027";
    private Color HAVE_ITEM_COLOR = new Color(255/255f,255/255f,255/255f,255/255f);
    private Color NO_ITEM_COLOR = new Color(0/255f, 0/255f, 0/255f, 100/255f);



    /// <summary>
    /// With attachments, the bottom bars sit higher and the clip area is 254 tall; without them,
    /// the bars move down and the clip grows to 340 and shifts down, so the text can use the space
    /// of the item row.
    /// </summary>
    private void ConteneSizeControl( bool iIsHave)
    {
        if (iIsHave)
        {
            m_BottomLeft.transform.localPosition = m_OriBottomPos;
            m_BottomRight.transform.localPosition = m_OriBottomPos;
            m_ContentPanel.SetRect(0, 24, 436, 254);
        }
        else
        {
            m_BottomLeft.transform.localPosition = m_ExtendBottomPos;
            m_BottomRight.transform.localPosition = m_ExtendBottomPos;
            m_ContentPanel.SetRect(0, -20, 436, 340);
        }
    }

    /// <summary>
    /// The loop is built before the rest; InitIteams needs the UIFrame UI to exist already.
    /// </summary>
    protected override void OnLoadComplete()
    {
        InitLetterLoop();
        InitBtnEvent();
        InitIteams();
        TextInit();
    }

    private void TextInit()
    {
        m_LabTitle.text = Text.Get(155);
        m_LabSystem.text = Text.Get(156);
        m_LabLetterContent.text = Text.Get(158);
        m_LabGetAll.text = Text.Get(159);
    }

    /// <summary>
    /// 初始化左側信件列表
    /// </summary>
    private void InitLetterLoop()
    {
        // Row sprite height plus 5 units of spacing, e.g. a 60-high sprite gives a pitch of 65.
        LETTER_TABLE_H = m_SpriteLetter.height + 5;
        // The item count comes from m_MailsIdList; UpdateUI calls RsInit with the new count after
        // refilling that list.
        m_LetterLoop.Init(1, MAX_TABLE_COUNT,
            new Vector2(0, LETTER_TABLE_H), m_LetterObj.transform.localPosition,
            m_MailsIdList.Count,
            m_LetterObj.transform, onSetDataToLetter, ref m_Letter_List, UIScrollViewEx.eScrollType.Forward);
    }

    

    /// <summary>
    /// init button event
    /// 初始化介面中按鈕事件
    /// </summary>
    private void InitBtnEvent()
    {
        UIEventListener.Get(m_BtnSystemObj).onClick = OnClick_System;
        UIEventListener.Get(m_BtnTrashOrGetObj).onClick = OnClick_TrashOrGet;
        UIEventListener.Get(m_BtnReceiveObj).onClick = OnClick_Receive;
        UIEventListener.Get(m_BtnPreviousObj).onClick = OnClick_Previous;
    }

    /// <summary>
    /// 初始化內容區的背景板
    /// </summary>
    private void InitIteams()
    {
        // Frames are created by UIFrame and then parented under m_ItemsObj.
        UIFrame ui = UIs.GetUI<UIFrame>();
        for (int i = 0; i < MAX_ITEM_COUNT; i++)
        {
            GameObject itemObj = ui.GetItemFrameObj(true, false, false, false, false, false, false, false);
            itemObj.transform.parent = m_ItemsObj.transform;
            itemObj.transform.localScale = Vector3.one*0.8f;
            // x = i + 67·i = 68·i, so the six frames sit at 0, 68, 136, 204, 272 and 340.
            itemObj.transform.localPosition = new Vector3(i + ((float) i*67), 0, 0);
            itemObj.SetActive(true);
            // The background sprite is stored at the same index as its frame so UpdateItemns can
            // restyle it.
            UISprite BG = itemObj.FindChild("Sprite_BG").GetComponent<UISprite>();
            m_ItemBkList.Add(BG);
            m_ItemObjList.Add(itemObj);
        }
    }


    /// <summary>
    /// 面版左側信件設置
    /// </summary>
    /// <param name="iIndex"></param>
    /// <param name="iAyID"></param>
    public void onSetDataToLetter(int iIndex, int iAyID)
    {
        // iAyID is the pooled row slot and iIndex is the data position in m_MailsIdList; a row's
        // components are set up lazily the first time m_LabTitle is still null.
        MLetterData iMLetterData = m_LetterLoop.GetObject(iAyID).GetComponent<MLetterData>();
        if (iMLetterData.m_LabTitle == null)
        {
            iMLetterData.Init();
        }
        // Slots past the end of the mail list are hidden rather than filled.
        if (iIndex < m_MailsIdList.Count)
        {
            MailData iMail = Singleton<Letter>.Inst.GetMail(m_MailsIdList[iIndex]);
            iMLetterData.SetData(iMail);
            // The row keeps its slot index, not its data index; OnClick_Letter copies this into
            // Letter.m_CurIndex.
            iMLetterData.m_Index = iAyID;
            iMLetterData.gameObject.SetActive(true);
        }
        else
        {
            iMLetterData.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Only the row whose m_ID matches gets the reading marker and m_IsOnOpen; all other rows are
    /// cleared.
    /// </summary>
    private void SetReadingIcon(int iID)
    {
        for (int i = 0; i < m_Letter_List.Count; i++)
        {
            if (m_Letter_List[i].m_ID == iID)
            {
                m_Letter_List[i].m_ReadingObj.SetActive(true);
                m_Letter_List[i].m_IsOnOpen = true;
            }
            else
            {
                m_Letter_List[i].m_ReadingObj.SetActive(false);
                m_Letter_List[i].m_IsOnOpen = false;
            }
        }
    }

    private void ColseAllReadingIcon()
    {
        for (int i = 0; i < m_Letter_List.Count; i++)
        {
            m_Letter_List[i].m_ReadingObj.SetActive(false);
            m_Letter_List[i].m_IsOnOpen = false;
        }
    }

    /// <summary>
    /// 内容區的開關
    /// </summary>
    /// <param name="iIsOpen"></param>
    public void ContentControl(bool iIsOpen)
    {
        // Only hides or shows the content area, attachment row and claim/hide button;
        // UpDateContent shows the content area again.
        m_ContentObj.SetActive(iIsOpen);
        m_ItemsObj.SetActive(iIsOpen);
        m_BtnTrashOrGetObj.SetActive(iIsOpen);
    }


    /// <summary>
    /// 更新內容區域顯示
    /// </summary>
    /// <param name="iID"></param>
    private void UpDateContent(int iID)
    {
        // The mail is looked up by ID and used without a null check, so the ID must exist in the
        // Letter singleton.
        MailData mail = Singleton<Letter>.Inst.GetMail(iID);
        m_ContentObj.SetActive(true);
        m_BtnTrashOrGetObj.SetActive(true);

        //判断是固定text还是新text
        if (mail.ContentID != 0)
        {
            // A nonzero ContentID selects a fixed entry in the text table; otherwise the mail's
            // own text is shown.
            m_LabContent.text = Text.Get(mail.ContentID);
        }
        else
        {
            m_LabContent.text = mail.Content;
        }

        // Short texts are not scrollable; scrolling turns on only once the label reaches 260 high.
        m_ContentScrollView.enabled = m_LabContent.height >= CONTENT_LABLE_HIGHT;
        // Resets the scroll offset so each newly opened letter starts from the same position.
        SpringPanel.Begin(m_ContentScrollView.gameObject, SPRING_TARGET_POS, 15f);
        UpdateItemns((EAttachKind) mail.AttachKind, mail.RewardDataAry);
    }

    private void UpdateItemns(EAttachKind iKind, RewardData[] iRewards)
    {
        // Frames from the previously shown letter are reset first, so no old icons remain.
        ClearItemFrame();
        // Defaults to having items; only the Non kind clears it, so AddCash still gets the claim
        // label and the shorter panel, but its frames stay cleared.
        m_IsHaveItem = true;
        m_ItemsObj.SetActive(true);
        UIItemFrame iFrame;

        switch (iKind)
        {
            case EAttachKind.Non:
                m_ItemsObj.SetActive(false);
                m_IsHaveItem = false;
                break;
            case EAttachKind.Common:
                for (int i = 0; i < iRewards.Length; i++)
                {
                    iFrame = m_ItemObjList[i].GetComponent<UIItemFrame>();
                    // An itemId of 0 marks an empty reward slot, which gets the dim sliced
                    // background.
                    if (iRewards[i].itemId != 0)
                    {
                        m_ItemBkList[i].spriteName = HAVE_ITEM_BK;
                        m_ItemBkList[i].color = HAVE_ITEM_COLOR;
                        m_ItemBkList[i].type = UIBasicSprite.Type.Simple;
                    }
                    else
                    {
                        m_ItemBkList[i].spriteName = NO_ITEN_BK;
                        m_ItemBkList[i].color = NO_ITEM_COLOR;
                        m_ItemBkList[i].type = UIBasicSprite.Type.Sliced; 
                    }
                    // Removes any lucky-bag click handler left on this frame by an earlier letter.
                    UIEventListener.Get(iFrame.gameObject).onClick = null;
                    iFrame.SetLetterItemInfo(iRewards[i]);
                }
                break;
            case EAttachKind.Lucky:
                // Here parameters[0] is a bag ID; each nonzero slot overwrites m_LuckyBagID, so
                // with several bags every clickable frame opens the last one.
                for (int i = 0; i < iRewards.Length; i++)
                {
                    iFrame = m_ItemObjList[i].GetComponent<UIItemFrame>();
                    if (iRewards[i].parameters[0] != 0)
                    {
                        m_ItemBkList[i].spriteName = HAVE_ITEM_BK;
                        m_ItemBkList[i].color = HAVE_ITEM_COLOR;
                        m_ItemBkList[i].type = UIBasicSprite.Type.Simple;
                        m_LuckyBagID = iRewards[i].parameters[0];
                        UIEventListener.Get(iFrame.gameObject).onClick = OnClick_LuckyBag;
                        iFrame.SetSpecialLetterBag();
                    }
                    else
                    {
             
                        iFrame.ColseShowNum();
                        m_ItemBkList[i].spriteName = NO_ITEN_BK;
                        m_ItemBkList[i].color = NO_ITEM_COLOR;
                        m_ItemBkList[i].type = UIBasicSprite.Type.Sliced;
                    }
                 }
                break;
            case EAttachKind.Hero:

                // Here parameters[0] holds a hero ID, narrowed to ushort for the icon lookup.
                for (int i = 0; i < iRewards.Length; i++)
                {
                    iFrame = m_ItemObjList[i].GetComponent<UIItemFrame>();
                    UIEventListener.Get(iFrame.gameObject).onClick = null;
                    if (iRewards[i].parameters[0] != 0)
                    {
                        m_ItemBkList[i].spriteName = HAVE_ITEM_BK;
                        m_ItemBkList[i].color = HAVE_ITEM_COLOR;
                        m_ItemBkList[i].type = UIBasicSprite.Type.Simple;
                        iFrame.SetMailHeroIcon((ushort) iRewards[i].parameters[0]);
                    }
                    else
                    {
                        iFrame.ColseShowNum();
                        m_ItemBkList[i].spriteName = NO_ITEN_BK;
                        m_ItemBkList[i].color = NO_ITEM_COLOR;
                        m_ItemBkList[i].type = UIBasicSprite.Type.Sliced;
                    }
                   
                }
               
                break;
            case EAttachKind.AddCash:
                break;
        }

        // The panel layout and the button label both follow whether the mail carries anything to
        // claim.
        ConteneSizeControl(m_IsHaveItem);
        ChangeBtnWord(m_IsHaveItem);
    }

    /// <summary>
    /// Resets every one of the six frames, not just the ones the previous letter used.
    /// </summary>
    private void ClearItemFrame()
    {
        UIItemFrame iIemFrame;
        for (int i = 0; i < m_ItemObjList.Count; i++)
        {
            iIemFrame = m_ItemObjList[i].GetComponent<UIItemFrame>();
            iIemFrame.ResetLeetterItem();
        }
    }


    /// <summary>
    /// Any open UIPropsFudai is closed before it is reopened with the clicked frame and the stored
    /// bag ID.
    /// </summary>
    private void OnClick_LuckyBag(GameObject iObj)
    {
        UIs.CloseUI<UIPropsFudai>();
        UIs.OpenUI<UIPropsFudai>(true, iObj, (int) m_LuckyBagID);
    }

    /// <summary>
    /// 改變按鈕文字
    /// </summary>
    /// <param name="iIsHaveItem"></param>
    private void ChangeBtnWord(bool iIsHaveItem)
    {
        // Text 113 is used when there are attachments to claim, and 117 when the button hides the
        // mail.
        if (iIsHaveItem)
        {
            m_LabTrashOrGet.text = Text.Get(113);
        }
        else
        {
            m_LabTrashOrGet.text = Text.Get(117);
        }
    }

    /// <summary>
    /// Rebuild order: IDs are copied from the mail dictionary, sorted, the loop is resized to the
    /// new count, reading markers are cleared, and the counter label is refreshed.
    /// </summary>
    public void UpdateUI()
    {
        m_MailsIdList.Clear();
        foreach (int id in Singleton<Letter>.Inst.m_Mails.Keys)
        {
            m_MailsIdList.Add(id);
        }

        SortLetter();
        m_LetterLoop.RsInit(m_MailsIdList.Count);
        ColseAllReadingIcon();
        UpdateMailCount();
    }


    /// <summary>
    /// 更新書信數量顯示
    /// </summary>
    public void UpdateMailCount()
    {
       // The second format argument is fixed at 100, while the first is the current mail count.
       m_LabMailCount.text = string.Format(Text.Get(440003), Singleton<Letter>.Inst.m_Mails.Count, 100);
    }


    /// <summary>
    /// 根据数据设置信是否可读取状态
    /// </summary>
    public void SetAllState()
    {
        // Reapplies each pooled row's stored m_State to its display; this expects the loop to hold
        // MAX_TABLE_COUNT objects.
        for (int i = 0; i < MAX_TABLE_COUNT; i++)
        {
            MLetterData iMLetterData = GetLoopLeter(i);
            iMLetterData.ChengeShowState(iMLetterData.m_State);
        }
    }


    /// <summary>
    /// 信件排序，未读优先，再根据（发送时间+ID）从大到小排序
    /// </summary>
    private void SortLetter()
    {
        // Uses SortByState; the ID tiebreak gives distinct IDs a full order, so the unstable
        // List.Sort still yields a fixed order.
        m_MailsIdList.Sort(SortByState);
    }

    /// <summary>
    /// 分類排序，未讀優先，再根據（timestamp + ID） 從大到小。
    /// </summary>
    /// <param name="iIDa">id of letter</param>
    /// <param name="iIDb">id of letter</param>
    /// <returns></returns>
    private int SortByState(int iIDa, int iIDb)
    {
        MailData iMailA = Singleton<Letter>.Inst.GetMail(iIDa);
        MailData iMailB = Singleton<Letter>.Inst.GetMail(iIDb);
        // If either mail is missing, the pair compares as equal and keeps no defined relative
        // order.
        if ((iMailA == null) || (iMailB == null))
        {
            return 0;
        }

        //首要順序：未讀取的排序到最前方
        if (iMailA.IsRead == false && iMailB.IsRead)
        {
            // Example: A unread sent at 100 and B read sent at 200 gives -1, so the unread A comes
            // first despite being older.
            return -1;
        }
        if (iMailA.IsRead && iMailB.IsRead == false)
        {
            return 1;
        }

        //次要順序：依照發送時間排序，較新的排在前
        if (iMailA.SendTime > iMailB.SendTime)
        {
            // Example: two unread mails with send times 300 and 200; the 300 one sorts first.
            return -1;
        }
        if (iMailA.SendTime < iMailB.SendTime)
        {
            return 1;
        }

        //再次順序：ID碼大的排在前面
        if (iMailA.Id > iMailB.Id)
        {
            // Example: same read state and send time, IDs 7 and 5; ID 7 sorts first.
            return -1;
        }
        if (iMailA.Id < iMailB.Id)
        {
            return 1;
        }

        return 0; 
    }

    /// <summary>
    /// 全部類型觸發
    /// </summary>
    /// <param name="iObj"></param>
    public void OnClick_System(GameObject iObj)
    {
       m_NowLetterType = ELetterType.System;
        D.Log("OnClick_System");
    }

    /// <summary>
    /// 拍賣類型觸發
    /// </summary>
    /// <param name="iObj"></param>
    public void OnClick_Auction(GameObject iObj)
    {
       m_NowLetterType = ELetterType.Auction;
        D.Log("OnClick_Auction");
    }

    /// <summary>
    /// 英雄類型觸發
    /// </summary>
    /// <param name="iObj"></param>
    public void OnClick_Heroes(GameObject iObj)
    {
      m_NowLetterType = ELetterType.Heroes;
        D.Log("OnClick_Heroes");
    }

    /// <summary>
    /// 和server對接，發送封包給sever 
    /// </summary>
    /// <param name="iSendState"></param>
    public void SendPacket(EMailState iSendState, bool iIsHaveItem)
    {
        // Packet layout: ushort count (always 1 here), byte state, then the current letter ID from
        // the Letter singleton.
        ushort iNum = 1; //單封信為1
        byte iState = (byte) iSendState;
        Packet iPacket = new Packet();
        iPacket.Add(iNum);
        iPacket.Add(iState);
        iPacket.Add(Singleton<Letter>.Inst.m_CurLetterID);
        // Both go to command 30: subcommand 2 when the mail has items, and 3 otherwise.
        if (iIsHaveItem)
        {
            ClientSocket.Send(30, 2, iPacket);
        }
        else
        {
            ClientSocket.Send(30, 3, iPacket);
        }
    }

    /// <summary>
    /// 点击信按钮后记录点击信状态
    /// </summary>
    /// <param name="iObj"></param>
    public void OnClick_Letter(GameObject iObj)
    {
        MLetterData iLetter = iObj.GetComponent<MLetterData>();
        MailData iMail = Singleton<Letter>.Inst.GetMail(iLetter.m_ID);

        // The marker is set before the same-letter check, so clicking the open letter again still
        // highlights it.
        SetReadingIcon(iLetter.m_ID);

        //判斷是否為同一封信
        if (CheackClickSameLetter(iLetter.m_ID) == false)
        {
            // The current index and ID are stored before UpDateContent and SendPacket, because
            // SendPacket reads m_CurLetterID.
            Singleton<Letter>.Inst.m_CurIndex = iLetter.m_Index;
            Singleton<Letter>.Inst.m_CurLetterID = iLetter.m_ID;
            UpDateContent(iLetter.m_ID);
            SetAllState();
            // Only rows still marked unread report a read: mails with attachments go to
            // ReadNonGain on subcommand 2, and others to ReadGain on subcommand 3.
            if (iLetter.m_State == ELetterState.UnRead)
            {
                if (iMail.IsHaveAttach)
                {
                    SendPacket(EMailState.ReadNonGain, true); //讀取後未領取獎勵
                }
                else
                {
                    SendPacket(EMailState.ReadGain, false); //只讀取，直接改成已領取狀態
                }
            }
        }
        else
        {
            D.Log("點擊同一封");
        }
    }

    public void OnClick_TrashOrGet(GameObject iObj)
    {

        // Marks the claim as single-mail, unlike OnClick_Receive, which sets All.
        Singleton<Letter>.Inst.m_eReceiveType = EReceiveType.Once;
        MailData iMail = Singleton<Letter>.Inst.GetMail(Singleton<Letter>.Inst.m_CurLetterID);
        if (m_IsHaveItem)
        {
            // Mails whose attachments are only values need no bag space, so they are claimed even
            // when the bag is full.
            if (Singleton<Letter>.Inst.IsMailAttachOnlyVaule(iMail))
            {
                SendPacket(EMailState.ReadGain, true);
                return;
            }
            // Item attachments are blocked while the bag is full, and the expand-bag prompt is
            // shown instead.
            if (Singleton<Bag>.Inst.IsBagFull())
            {
                Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
               
            }
            else
            {
                SendPacket(EMailState.ReadGain, true);
            }

        }
        else
        {
            // A mail with nothing to claim is sent with the Invisible state on subcommand 3.
            SendPacket(EMailState.Invisible, false);
        }
    }

   

    /// <summary>
    /// Clears the Letter singleton's recorded IDs, then records each sent ID; layout is count,
    /// state byte, then each ID, sent on command 30 subcommand 2.
    /// </summary>
    public void Send_GetMailItem(ushort iMailCount, byte iStateNum, List<int> iMailIdList)
    {
        Singleton<Letter>.Inst.ClearRecordSendId();
        
        Packet iPacket = new Packet();
        iPacket.Add(iMailCount);
        iPacket.Add(iStateNum);
        foreach (int id in iMailIdList)
        {
            Singleton<Letter>.Inst.RecordHaveItemLetterId(id);
            iPacket.Add(id);
        }
        ClientSocket.Send(30, 2, iPacket);
    }

    /// <summary>
    /// 全部回收並領取 
    /// </summary>
    /// <param name="iObj"></param>
    public void OnClick_Receive(GameObject iObj)
    {
        Singleton<Letter>.Inst.m_eReceiveType = EReceiveType.All;
        List<int> iHaveItemMailIdList = new List<int>();   //可领取的所有信里面带附件的ID
        List<int> iOnlyVauleMailIdList = new List<int>(); //可领取的信里只带数值的IDList
        List<int> iRecordMailIdList = new List<int>(); //整理后所有可以领取的信的ID
        // Two lists are fetched from the Letter singleton: value-only mails and mails that carry
        // items.
        iOnlyVauleMailIdList = Singleton<Letter>.Inst.GetOnlyVauleMailIdList();
        iHaveItemMailIdList = Singleton<Letter>.Inst.GetHaveItemMailIdList();
        //没有可领取的信
        if (iOnlyVauleMailIdList.Count == 0 && iHaveItemMailIdList.Count == 0)
        {
            UIs.AddCenterMessage(Text.Get(440006), false); 
            return;
        }



        // One state byte applies to every mail in the batch.
        byte iStateNum = 2;

        // When the bag is full, only value-only mails are claimed; if there are none, only the bag
        // prompt appears.
        if (Singleton<Bag>.Inst.IsBagFull())
        {
            if (iOnlyVauleMailIdList.Count != 0)
            {
                foreach (int ID in iOnlyVauleMailIdList)
                {
                    iRecordMailIdList.Add(ID);
                }

                Send_GetMailItem((ushort)iRecordMailIdList.Count, iStateNum, iRecordMailIdList);
            }
            else
            {
                Singleton<Bag>.Inst.ShowCheckBagFull(Bag.EExpandBagType.ByStageInfo);
            }
        }
        else
        {
            // When the bag has room, every value-only mail is taken, and item mails are then added
            // greedily against a running item total.
            if (iOnlyVauleMailIdList.Count != 0)
            {
                foreach (int ID in iOnlyVauleMailIdList)
                {
                    iRecordMailIdList.Add(ID);
                }  
            }

            if (iHaveItemMailIdList.Count != 0)
            {
                // The running total starts from the items already in the bag.
                int iItemCount = Singleton<Bag>.Inst.GetBagItemCount();
                foreach (int ID in iHaveItemMailIdList)
                {
                    // Each item mail is checked against the bag count, plus the items of the mails
                    // already accepted in this loop, and a 30-slot allowance. Example: bag 95,
                    // limit 100, a mail with 40 items gives 135 > 130, so it is skipped.
                    if (Singleton<Letter>.Inst.GetMailItemCount(ID) + iItemCount <= (Singleton<Bag>.Inst.bagLimit + 30))
                    {
                       iRecordMailIdList.Add(ID);
                       iItemCount += Singleton<Letter>.Inst.GetMailItemCount(ID);
                    }
                }
            }

            // If every item mail is skipped and there are no value-only mails, a batch with a
            // count of 0 is still sent.
            Send_GetMailItem((ushort)iRecordMailIdList.Count, iStateNum, iRecordMailIdList);
        }
    }



    /// <summary>
    /// UILetter close
    /// </summary>
    /// <param name="iObj"></param>
    public void OnClick_Previous(GameObject iObj)
    {
        UIs.CloseUI<UILetter>();
    }

    /// <summary>
    /// 取得List中的MLetterData
    /// </summary>
    /// <returns></returns>
    public MLetterData GetLoopLeter(int iIndex)
    {
        // Looks up by pooled slot index, not by data index.
        return m_LetterLoop.GetObject(iIndex).GetComponent<MLetterData>();
    }

    /// <summary>
    /// 檢查是否點擊同一封信
    /// </summary>
    /// <param name="iClickID"></param>
    /// <returns></returns>
    private bool CheackClickSameLetter(int iClickID)
    {
        // True when the clicked ID equals the Letter singleton's current letter ID.
        if (iClickID == Singleton<Letter>.Inst.m_CurLetterID)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 紀錄點擊信的mail資料
    /// </summary>
    /// <param name="iClickID"></param>
    private void RecordCurrentData(int iClickID)
    {
        // Stores the ID, the mail record and its item list as the Letter singleton's current data.
        Singleton<Letter>.Inst.m_CurLetterID = iClickID;
        Singleton<Letter>.Inst.m_CurMailData = Singleton<Letter>.Inst.GetMail(iClickID);
        Singleton<Letter>.Inst.m_CurItemList = Singleton<Letter>.Inst.GetMailItems(iClickID);
    }


    public void OnClick_Item(GameObject iObj)
    {
    }

   
    /// <summary>
    /// Refreshes the list and hides the content area, shows the receive-all button only while flag
    /// 1529 is unset, and resets current data before the base open.
    /// </summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        UpdateUI();
        ContentControl(false);
        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, 1529) == false)
        {
            m_BtnReceiveObj.SetActive(true);
        }
        else
        {
            m_BtnReceiveObj.SetActive(false);
        }
        Singleton<Letter>.Inst.ReSetCurrentData();
        base.OnOpenUI(callByPrevius, paramList);

    }

    /// <summary>
    /// The main screen's mail dot is updated with the unread count before the base close runs.
    /// </summary>
    protected override bool OnCloseUI(object[] paramList)
    {
         UIMain iMain = UIs.GetUI<UIMain>();
         iMain.UpdateMailDot(Singleton<Letter>.Inst.GetUnreadLetterCount());
        return base.OnCloseUI(paramList);
    }
}
