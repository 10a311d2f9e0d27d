/*
 * Shows the arena reward screen with a row of treasure boxes. OnLoadComplete clones the template
 * box once. OnOpenUI reads the arena index from the first parameter, looks up the reward entry,
 * sets the rank label, buttons, light and music, and then opens the award animation UI. The end
 * and enter objects are shown either by that UI's callback or by a polling coroutine. When the
 * player picks a box, OpenElseBox puts reward 0 in it and, after a delay, fills the other boxes
 * with the following rewards in array order.
 */
#pragma warning disable 1591, 0168

using System.Collections;
using UnityEngine;

// 競技場獎勵介面
public class UIArena_Award : UIController
{
    /// <summary>
    /// Box i sits at the template x plus 241 times i, so the third box is 482 units to the right.
    /// </summary>
    private const byte m_AwardBoxXDistance = 241;       // 物件X間距
    private const byte m_AwardBoxCount = 3;             // 宝箱数量
    /// <summary>
    /// Pause between opening the chosen box and opening the rest.
    /// </summary>
    private const float m_OpenNextDelayTime = 1.0f;     // 開始發放的延遲時間

    public GameObject m_AwardBoxObj;                    //前三的獎品，TreasureBox            
    private GameObject[] m_AwardBoxArray;

    public UILabel m_RankLabel;                        //名次,RankName

    public GameObject m_End;

    public GameObject m_Enter;

    public Transform m_Light;

    public GameObject m_ClickOKObj;

    public GameObject m_ClickViewObj;

    byte m_ArenaIndex;                                  // 競技場索引
    public CArenaReward m_ShowReward;                   // 獎勵

    // 是否已開啟寶箱
    [HideInInspector]
    public bool m_IsOpenBox;

    /// <summary>
    /// UIOpen applies this flag to m_End and m_Enter before it sets the flag to true, so the first
    /// call after a reset hides them and the next call shows them.
    /// </summary>
    bool m_IsOpenUI;

    public byte m_GetArenaIndex
    {
        get { return m_ArenaIndex; }
    }

    /// <summary>Load完成</summary>
    protected override void OnLoadComplete()
    {
        // 物件複製
        BoxObjIns(m_AwardBoxObj, m_AwardBoxCount, m_AwardBoxXDistance);

        //關閉所有箱子的提示動畫
        SetDataBaseSelect(false);

        base.OnLoadComplete();
    }

    /// <summary>打開介面</summary>
    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        // The index is unboxed as a byte, so callers must pass a byte. The reward list is read at
        // the index minus one, so values start at 1.
        if (paramList.Length > 0)
            m_ArenaIndex = (byte)paramList[0];
        else
        {
            D.LogWarning("沒有索引");
            // Without an index there is no reward entry to show, so the screen closes itself.
            UIs.CloseUI<UIArena_Award>();
            return;
        }

        // 设置UI灯光
        UIs.current.m_UILightController.SetUILight(m_Light.transform, 0.5f, 0f, 200f, 0.5f, Consts.UILightColor_Model);

        // 取得製作資料
        m_ShowReward = Singleton<CArenaData>.Inst.m_ShowReward[m_ArenaIndex - 1];

        // 名次(ex:名次:99)
        m_RankLabel.text = RankSet(m_ShowReward.m_NowRank);

        // 解鎖(預設是鎖定狀態)
        m_IsOpenBox = false;

        // The OK button starts with colliders off and the greyed sprite; OpenElseBox enables it
        // once a box has been picked.
        BtnChange(m_ClickOKObj, EBtnKind.Click_OK);

        //查看對手選擇是否開啟(玩家跟殘影)
        BtnChange(m_ClickViewObj, EBtnKind.CliCk_View, (m_ShowReward.m_PlayerRoleID != 0));

        //開起箱子的碰撞物件 
        SetDataBaseCollider(true);

        base.OnOpenUI(callByPrevius, paramList);

        // 设置箱子大小
        SetBoxSize();

        //關閉箱子的提示動畫
        SetDataBaseSelect(false);

        //關閉end與端出現的腳色淡入
        m_IsOpenUI = false;
        // The flag is false here, so this call hides end and enter and arms the flag; the next
        // UIOpen, from the callback or the coroutine, shows them.
        UIOpen();

        Audio.PlayMusic(7039);

        //延遲讓動畫開啟砍出端跟按鈕
        StartCoroutine(CheckUIOpen(5.6f));
        // 開啟獎勵動畫介面
        UIs.OpenUI<UIStageAwardAct>(true, new UIStageAwardAct.EndCallBack(UIOpen));
    }

    /// <summary>
    /// Shows or hides the end and enter objects from the current flag, then sets the flag, so every
    /// call after the first shows them.
    /// </summary>
    void UIOpen()
    {
        m_End.SetActive(m_IsOpenUI);
        m_Enter.SetActive(m_IsOpenUI);
        D.Log("callback");

        m_IsOpenUI = true;
    }

    //檢查end跟端是否沒開啟
    IEnumerator CheckUIOpen(float iTimes)
    {
        yield return new WaitForSeconds(iTimes);

        // If either object is still hidden after the wait, this calls UIOpen itself and checks
        // again every 0.1 s until both are active.
        if (!m_End.activeSelf || !m_Enter.activeSelf)
        {
            UIOpen();
            D.Log("NOcallback");
            StartCoroutine(CheckUIOpen(0.1f));
            yield break;
        }
    }

    /// <summary>物件複製成多個出來</summary>
    void BoxObjIns(GameObject iObj, byte iCount, byte iXDistance)
    {
        // 盒子陣列
        if (m_AwardBoxArray == null)
            m_AwardBoxArray = new GameObject[iCount];

        for (byte _i = 0; _i < iCount; _i++)
        {
            // Slot 0 reuses the template itself; the other slots are clones under the same parent.
            if (_i == 0)
            {
                m_AwardBoxArray[_i] = iObj;
                m_AwardBoxArray[_i].SetActive(true);
            }
            else
            {
                m_AwardBoxArray[_i] = NGUITools.AddChild(iObj.transform.parent.gameObject, iObj);
                // Each clone keeps the template's y and shifts x by the spacing times its slot.
                m_AwardBoxArray[_i].transform.localPosition = new Vector2(iObj.transform.localPosition.x + iXDistance * _i, iObj.transform.localPosition.y);
                m_AwardBoxArray[_i].SetActive(true);
            }
        }
    }

    // 按钮显示文字替换 - (按钮物件名稱, 按钮类型, 是否解锁)
    void BtnChange(GameObject iObjBtn, EBtnKind ieKind = EBtnKind.non, bool iIsClick = false)
    {
        // 是否解鎖(有無碰撞)
        iObjBtn.GetComponent<BoxCollider>().enabled = iIsClick;

        // 按鈕類型
        UIButton _objBtn = iObjBtn.GetComponent<UIButton>();

        // When clicking is not allowed, both kinds get the disabled sprite; kind non leaves the
        // current sprite unchanged.
        if (iIsClick)
        {
            switch (ieKind)
            {
                case EBtnKind.Click_OK:
                    _objBtn.normalSprite = "button_004_N";
                    break;

                case EBtnKind.CliCk_View:
                    _objBtn.normalSprite = "button_005_N";
                    break;
            }
        }
        else
            _objBtn.normalSprite = "button_4or5_D";
    }

    // 名次資料拼裝
    string RankSet(ushort iRank = 0)
    {
        // 超過顯示上限
        if (iRank > 10000)
        { 
            // Above the cap, the raw cap text is returned without the localized rank format.
            return "10000+";
        }

        // The rank number is inserted into the localized format string.
        string _showRank = string.Format(Text.Get(80027), iRank);
        return _showRank;
    }

    /// <summary>
    /// Runs as a coroutine. The flag and the box colliders change first, so no second box can be
    /// picked during the delay.
    /// </summary>
    public IEnumerator OpenElseBox(GameObject iObj)
    {
        // 已開啟
        m_IsOpenBox = true;

        // 剩下的碰撞禁用
        SetDataBaseCollider(false);

        // 領取按鈕改成開啟
         BtnChange(m_ClickOKObj, EBtnKind.Click_OK, m_IsOpenBox);

        #region 選中箱子先開啟

        MArena_Award _temp = iObj.GetComponent<MArena_Award>();

        // The chosen box always shows reward entry 0, so the reward data needs at least as many
        // entries as there are boxes.
        _temp.SetItemPic(m_ShowReward.m_RewardData[0].m_ItemID, m_ShowReward.m_RewardData[0].m_ItemCount);

        UIs.AddCenterMessage(Text.Get(80075), false);
        
        // 打開箱子
        _temp.SelectBox(true);

        // 開箱音效
        Audio.PlaySound(3037);

        yield return new WaitForSeconds(m_OpenNextDelayTime);

        #endregion

        // _j walks reward entries from 1 for the boxes that were not chosen; picking the middle
        // box gives box 0 entry 1 and box 2 entry 2.
        byte _i = 0;
        byte _j = 1;
        // 其餘箱子自動開啟
        for (_i = 0; _i < m_AwardBoxArray.Length; _i++)
        {
            _temp = m_AwardBoxArray[_i].GetComponent<MArena_Award>();

            // The chosen box already shows reward 0, so it is skipped and _j does not advance.
            if (m_AwardBoxArray[_i] == iObj)
                continue;

            _temp.ClickBoxBtn();
            _temp.SetItemPic(m_ShowReward.m_RewardData[_j].m_ItemID, m_ShowReward.m_RewardData[_j].m_ItemCount);
            _j++;
        }
    }

    //設定碰撞狀態和所有箱子
    void SetDataBaseCollider(bool iIsSw = false)
    {
        byte _i = 0;

        // 箱子碰撞設定
        for (_i = 0; _i < m_AwardBoxArray.Length; _i++)
        {
            // Only the box button's collider is toggled, which turns picking on or off for every
            // box.
            GameObject _objBtn = m_AwardBoxArray[_i].GetComponent<MArena_Award>().m_BoxBtn;
            _objBtn.GetComponent<BoxCollider>().enabled = iIsSw;
        }
    }

    //設定所有箱子的選取狀態
    void SetDataBaseSelect(bool iIsSw = false)
    {
        byte _i = 0;

        // 箱子選取狀態
        for (_i = 0; _i < m_AwardBoxArray.Length; _i++)
            m_AwardBoxArray[_i].GetComponent<MArena_Award>().SelectBox(iIsSw);
    }

    // All the box UI size
    void SetBoxSize()
    {
        for (byte _i = 0; _i < m_AwardBoxArray.Length; _i++)
            m_AwardBoxArray[_i].GetComponent<MArena_Award>().BoxSize();
    }

    // 場景讀取完成
    public void LoadMapFinish()
    {
        // Closes the award animation UI and then this screen.
        UIs.CloseUI<UIStageAwardAct>();
        UIs.CloseUI<UIArena_Award>();
    }

    // 領取獎勵
    public void Click_OK()
    {
        // With the flag false, UIOpen hides end and enter again before the boxes are reset and the
        // stage show is requested.
        m_IsOpenUI = false;
        UIOpen();
        SetDataBaseSelect(false);
        SetDataBaseCollider(true);
        Singleton<Stage>.Inst.PlayStageShow(EStageShow.ActivityEnd, EActivityType.Arena3);
    }

    // 查看對手
    public void Click_View()
    {
        // A role id of 0 or less means there is no opponent to view; the View button was already
        // disabled in that case.
        if (m_ShowReward.m_PlayerRoleID <= 0)
        {
            D.Log("RoleId耐洗0");
            return;
        }

        Singleton<Friends>.Inst.SendGetDetailInfo(m_ShowReward.m_PlayerRoleID, EOpeningUI.DaDoo, ETeamKind.Non);
    }

    /// <summary>供選擇的按鈕型態設定</summary>
    enum EBtnKind : byte
    {
        /// <summary>
        /// With non, BtnChange changes only the collider and the disabled sprite.
        /// </summary>
        non,            // 未知
        Click_OK,       // 領取鈕
        CliCk_View      // 查看對手
    }
}
