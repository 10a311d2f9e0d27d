/*
 * Builds and maintains a bar of function buttons split over two containers: the first 7 slots sit
 * under m_BtnParent[0] and the next 3 under m_BtnParent[1], each slot holding one button named by
 * its function id. OnOpenUI passes the requested ids to UpdateBtn, which drops ids the role's
 * level has not unlocked, compares each slot with what is shown, and then destroys, reuses or
 * clones buttons. ConfirmationMessage then sets red dots and records slots that need timed checks.
 * Start installs a timer callback that Update polls to refresh those slots, except while
 * m_IsSetBtn is set. Clicks turn the button name back into an id and route to UIMain.
 */
using UnityEngine;

/// <summary>
/// 功能列表
/// </summary>
public class UIFunctionColumns : UIController,IRedDotObserver
{
    /// <summary>
    /// Index 0 holds slot containers Btn_1 to Btn_7 and index 1 holds Btn_8 to Btn_10, because slot
    /// numbers run on across both rows.
    /// </summary>
    public Transform[] m_BtnParent;
 
    /// <summary>
    /// Template cloned when a slot needs a button and has none to reuse.
    /// </summary>
    public Transform m_Table;

    /// <summary>
    /// Function ids currently shown per slot, where 0 means an empty slot; when not null, the
    /// horizontal array is read at indices 0 to 6 and the vertical one at 0 to 2.
    /// </summary>
    public byte[] m_Horizontal;
    public byte[] m_Vertical;

    /// <summary>
    /// Set by UpdateBtn and cleared at the end of ConfirmationMessage; Update skips the timer while
    /// it is true.
    /// </summary>
    bool m_IsSetBtn;

    int m_HorizontalQuantity = 7;
    int m_VerticalQuantity = 3;

    /// <summary>
    ///   消息更新 非协议
    /// </summary>
    bool[] m_UpdateProtocolMessage = new bool[(int)Consts.FunctionColumns_Length];

    /// <summary>
    /// Per flat slot index 0 to 9, the function id that the timer callback must check, or 0 for
    /// none; Consts.FunctionColumns_Length must therefore be at least 10.
    /// </summary>
    byte[] m_UpdateMessage = new byte[(int)Consts.FunctionColumns_Length];

    /// <summary>
    /// Button transform for the matching m_UpdateMessage entry; the timer skips a slot when this is
    /// null.
    /// </summary>
    Transform[] m_UpdateMessageTraf = new Transform[(int)Consts.FunctionColumns_Length];

    /// <summary>
    /// Timer whose callback is assigned in Start and polled from Update.
    /// </summary>
    GetEndTime m_EndTimeUpdateMessage = new GetEndTime(1000);

    /// <summary>
    /// Observer callback, registered in OnLoadComplete for MysteryScrollPoint, that refreshes the
    /// red dot of the MysteryScroll button.
    /// </summary>
    void IRedDotObserver.UpdateData(int iObserveKind)
    {
        // Inactive buttons are included, but only the horizontal container is searched, so only a
        // MysteryScroll button in that row is found.
        UIButton[] m_Btns = m_BtnParent[0].GetComponentsInChildren<UIButton>(true);

        int m_ObjName;
        Transform m_Transform =null;
        switch (iObserveKind)
        { 


            case (int)ERedDotInfo.MysteryScrollPoint:

                m_ObjName = (int)EFunctionColumns.MysteryScroll;

                for (int i = 0; i < m_Btns.Length; i++)
                {
                    // Button names are the decimal function id assigned in UpdateBtn, so the id is
                    // compared as a string.
                    if (m_Btns[i].gameObject.name == m_ObjName.ToString())
                    {
                        m_Transform = m_Btns[i].transform;
                        break;
                    }
                }

                // When no button carries that id, the notification is ignored.
                if (m_Transform != null)
                {
                    Singleton<RedDotMessage>.Inst.SetRedDot(GetTransform(m_Transform), ERedDotInfo.MysteryScrollPoint, false);
                }

                break;
        }
     
    }

    /// <summary>
    /// 专题部分
    /// 分两部分：一部分非协议更新（消息自发 如：请求次数清0）自己写
    ///          二部分调用函数更新（红点提示）
    /// </summary>
    void Start()
    {
        //限时性的消息更新每秒（1000毫秒）更新一次
        m_EndTimeUpdateMessage.m_Func = delegate()
        {
            // Only slots that ConfirmationMessage registered through UpdateConfirmationMessage
            // have a non-zero id here.
            for (int i = 0; i < m_UpdateMessage.Length; i++)
            {

                if (m_UpdateMessage[i] != 0 && m_UpdateMessageTraf[i] != null)
                {
                    switch ((EFunctionColumns)(m_UpdateMessage[i]))
                    {
                        case EFunctionColumns.Answers:

                            Singleton<RedDotMessage>.Inst.SetRedDot(GetTransform(m_UpdateMessageTraf[i]), ERedDotInfo.ActivityInterface, false);

                            break;
                        case EFunctionColumns.SecretSociety:

                            // The flag is set by UpdateProtocolMessage and consumed here, so each
                            // protocol notice triggers one SetGuildRedPoint call with false.
                            if (m_UpdateProtocolMessage[i] == true)
                            {
                                Singleton<Society>.Inst.SetGuildRedPoint(GetTransform(m_UpdateMessageTraf[i]), ERedDotInfo.Guild, false);
                                m_UpdateProtocolMessage[i] = false;
                            }

                      // Once the gift countdown end time is earlier than server time, the guild
                      // red point is set with true a single time, because m_IsCountDown is cleared
                      // right after.
                      if (Singleton<Society>.Inst.m_GiveOtherMoney.m_EndDataTime < Singleton<Role>.Inst.serverDateTime && Singleton<Society>.Inst.m_GiveOtherMoney.m_IsCountDown == true)
                              {
                                    Singleton<Society>.Inst.SetGuildRedPoint(GetTransform(m_UpdateMessageTraf[i]), ERedDotInfo.Guild, true);
                                    Singleton<Society>.Inst.m_GiveOtherMoney.m_IsCountDown = false;
                               }

                      break;

                        case EFunctionColumns.RiversAndLakesRoad:


                             // The Effects child is the one created by ConfirmationMessage; it is
                             // shown only while the parent widget's alpha is exactly 1, so it
                             // stays hidden during any fade.
                             Transform tEffects = m_UpdateMessageTraf[i].FindChild("Effects");
                             if (tEffects != null)
                             {
                                 if (m_UpdateMessageTraf[i].parent.GetComponent<UIWidget>().alpha == 1)
                                 {
                                     tEffects.SetActive(true);
                                 }
                                 else
                                 {
                                     tEffects.SetActive(false);
                                 }
                             }
                            
                            break;
                    }
                }
            }

            return;
        };


    }

    void Update()
    {
        // While buttons are being rebuilt, slot registrations are incomplete, so the timer is not
        // polled.
        if (m_IsSetBtn == true)
        {
            return;
        }
        m_EndTimeUpdateMessage.TimeisUP();
    }

    protected override void OnLoadComplete()
    {
        // Registering here makes UpdateData receive MysteryScrollPoint notifications, including
        // the one sent at the end of ConfirmationMessage.
        IRedDotObserver ThisIRedDotObserver = this;
        Singleton<RedDotController>.Inst.AddObserver(ThisIRedDotObserver, ERedDotInfo.MysteryScrollPoint);

        base.OnLoadComplete();
    }

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {

        // paramList is optional by position: [0] horizontal ids, [1] vertical ids, [2] local
        // position. A missing entry stays null or zero, and a null row is cleared. A wrong type
        // throws at the cast.
        byte[] tHorizontal = null;
        byte[] tVertical = null;
        Vector3 pos = Vector3.zero;
        if (paramList.Length > 0)
        {
            tHorizontal = (byte[])paramList[0];
        }
        if (paramList.Length > 1)
        {
            tVertical = (byte[])paramList[1];
        }
        if (paramList.Length > 2)
        {
            pos = (Vector3)paramList[2];
        }

        UpdateBtn(tHorizontal, tVertical, pos);

        base.OnOpenUI(callByPrevius, paramList);
    }
    /// <summary>
    /// 更新按钮
    /// </summary>
    /// <param name="iHorizontal"></param>
    public void UpdateBtn(byte[] iHorizontal=null, byte[] iVertical=null, Vector3 iPos = new Vector3())
    {
        // Level filtering runs before the comparison, so locked functions never get a button and
        // later ids shift left into their place.
        if (iHorizontal != null)
        {
            iHorizontal = BtnLV(iHorizontal);
        }
        if (iVertical != null)
        {
            iVertical = BtnLV(iVertical);
        }
        // The position is always applied, so calling without iPos moves the bar to local zero.
        this.transform.localPosition = iPos;

        m_IsSetBtn = true;
        // Total slot count, 7 + 3 = 10, which is the length of the flattened old and new id lists.
        int tMax = m_HorizontalQuantity + m_VerticalQuantity;
        byte[] tOldByte = new byte[tMax];
        byte[] tNewByte = new byte[tMax];
        // Empty stored arrays are turned into null so the flattening below treats that row as all
        // zeros instead of indexing into it.
        if (m_Horizontal != null && m_Horizontal.Length == 0)
        {
            m_Horizontal = null;
        }if (m_Vertical != null && m_Vertical.Length == 0)
        {
            m_Vertical = null;
        }
        // Flattens both rows into one list: slot i below 7 reads the horizontal array at i, and
        // slot i from 7 up reads the vertical array at i - 7 (slot 8 reads vertical[1]). A missing
        // row yields 0. Protocol flags are reset for every slot.
        for ( byte i = 0 ; i < tMax ; i++ )
        {
            tOldByte[i] = i <= (byte)m_HorizontalQuantity - 1 ? m_Horizontal != null ? m_Horizontal[i] : (byte)0 : m_Vertical != null ? m_Vertical[i - m_HorizontalQuantity] : (byte)0;
            tNewByte[i] = i <= (byte)m_HorizontalQuantity -1 ? iHorizontal != null ? iHorizontal[ i ] : (byte)0 :  iVertical != null ? iVertical[i - m_HorizontalQuantity] : (byte)0;
            m_UpdateProtocolMessage[i] = false;
        }
        for (int i = 0; i < tMax; i++)
        {
            Transform tParentBtn = i <= m_HorizontalQuantity - 1 ? m_BtnParent[0] : m_BtnParent[1];

            // A slot that becomes empty loses its button at "Btn_<slot+1>/<old id>" (slot 2 with
            // old id 5 gives "Btn_3/5") and its timer registration.
            if (tOldByte[i] != 0 && tNewByte[i] == 0)
            {
                if (tParentBtn.FindChild("Btn_" + (i + 1).ToString() + "/" + tOldByte[i].ToString()) != null) { Destroy(tParentBtn.FindChild("Btn_" + (i + 1).ToString() + "/" + tOldByte[i].ToString()).gameObject); }
                m_UpdateMessage[i] = 0;
                m_UpdateMessageTraf[i] = null;
            }
            else if (tOldByte[i] != tNewByte[i])
            {
                GameObject tBtn = null;
                if (tParentBtn.FindChild("Btn_" + (i + 1).ToString() + "/" + tOldByte[i].ToString()) != null)
                {
                    tBtn = tParentBtn.FindChild("Btn_" + (i + 1).ToString() + "/" + tOldByte[i]).gameObject;
                } 
                else
                {
                    tBtn = Instantiate(m_Table.gameObject) as GameObject;
                }
        
                // Reparents the button into its slot container and resets scale and position so it
                // sits at the container origin.
                tBtn.transform.parent =  i <= m_HorizontalQuantity - 1 ? m_BtnParent[0].FindChild("Btn_" + (i + 1).ToString()).transform :  m_BtnParent[1].FindChild("Btn_" + (i + 1).ToString()).transform;
                tBtn.FindChild("Animation").SetActive(true);
                tBtn.transform.localScale = Vector3.one;
                tBtn.transform.localPosition = Vector3.zero;

                // Sprites and name are set from the new id; the name is what OnClickBtn parses and
                // what later lookups search for.
                BtnExterior(tBtn, tNewByte[i]);

                tBtn.name = tNewByte[i].ToString();

                // The timer entry is cleared here and restored by ConfirmationMessage if the new
                // function needs it.
                m_UpdateMessage[i] = 0;

                // A reused button already has its listener, so the handler is attached only once
                // per object.
                if (tBtn.GetComponent<UIEventListener>() == null)
                {
                    UIEventListener.Get(tBtn).onClick = OnClickBtn;
                }
                tBtn.SetActive(true);
            }
        }

        // The filtered arrays become the current state that ConfirmationMessage, InquireBtn and
        // the next UpdateBtn read.
        m_Horizontal = iHorizontal;
        m_Vertical = iVertical;
        ConfirmationMessage();

    }

    /// <summary>
    /// 限制等级，等级不够，后面按钮往左移
    /// </summary>
    /// <param name="iByte"></param>
    /// <returns></returns>
    public byte[] BtnLV(byte[] iByte)
    {
        // Works on a copy so the caller's array is left as it was; the result keeps the same
        // length.
        byte[] tByte = new byte[iByte.Length];

        //创建原始值
        for (int i = 0; i < iByte.Length; i++)
        {
            tByte[i] = iByte[i];
        }
        //根据原始值过滤运算
        for (int i = 0; i < iByte.Length; i++)
        {
            // The role must reach level 2, 9, 3 or 13 to unlock MysteryScroll, SecretSociety,
            // Mission or Leaderboard; ids without a case are always kept.
            bool IsChange = false;

    switch (tByte[i])
    {
        case (byte)EFunctionColumns.MysteryScroll:
                    if (Singleton<Role>.Inst.roleData.level < 2)
                    {
                        IsChange = true;
                    }
            break;
        case (byte)EFunctionColumns.SecretSociety:
                    if (Singleton<Role>.Inst.roleData.level < 9)
                    {
                        IsChange = true;
                    }
            break;
        case (byte)EFunctionColumns.Mission:
                    if (Singleton<Role>.Inst.roleData.level < 3)
                    {
                        IsChange = true;
                    }
            break;
        case (byte)EFunctionColumns.Leaderboard:
                    if (Singleton<Role>.Inst.roleData.level < 13)
                    {
                        IsChange = true;
                    }
            break;
    }

			// A locked id is removed by shifting later ids left and putting 0 at the end, and i
			// steps back to check the id that moved in. At level 1, [MysteryScroll, Bag, Mission]
			// becomes [Bag, Mission, 0] and then [Bag, 0, 0]. The trailing zeros match no case, so
			// the loop ends.
			if (IsChange)
			{
					for (int ii = i; ii < tByte.Length; ii++)
					{
						if (ii + 1 < tByte.Length)
						{
							tByte[ii] = tByte[ii + 1];
						}
						else
						{
							tByte[ii] = 0;
						}
					}
					i -= 1;
			}
		}
		return tByte;
	}


    public void BtnExterior(GameObject iObg, byte iIndex)
    {

        // An id without a case keeps 0, which gives sprite names starting with "button_000".
        int SpriteIndex = 0;

        switch (iIndex)
        {
            case (byte)EFunctionColumns.RolesInfo:
                SpriteIndex = 56;
                break;
            case (byte)EFunctionColumns.MysteryScroll:
                SpriteIndex = 52;
                break;
            case (byte)EFunctionColumns.Bag:
                SpriteIndex = 60;
                break;
            case (byte)EFunctionColumns.Activity:
                SpriteIndex = 40;
                break;
            case (byte)EFunctionColumns.SecretSociety:
                SpriteIndex = 59;
                break;
            case (byte)EFunctionColumns.Mission:
                SpriteIndex = 41;
                break;
            case (byte)EFunctionColumns.RiversAndLakesRoad:
                SpriteIndex = 43;
                break;
            case (byte)EFunctionColumns.CastellanGuard:
                SpriteIndex = 39;
                break;
            case (byte)EFunctionColumns.Leaderboard:
                SpriteIndex = 42;
                break;
            case (byte)EFunctionColumns.Town:
                SpriteIndex = 44;
                break;
            case (byte)EFunctionColumns.ManorGuard:
                SpriteIndex = 39;
                break;
            case (byte)EFunctionColumns.Feats:
                SpriteIndex = 75;
                break;
            case (byte)EFunctionColumns.AskRolesInfo:
                SpriteIndex = 58;
                break;
        }

        // Indices are padded to three digits, so 56 becomes "button_056_N". Normal, hover and
        // disabled share the _N sprite and pressed uses _D.
        iObg.GetComponent<UIButton>().normalSprite = "button_" + SpriteIndex.ToString("000") + "_N";
        iObg.GetComponent<UIButton>().hoverSprite = "button_" + SpriteIndex.ToString("000") + "_N";
        iObg.GetComponent<UIButton>().pressedSprite = "button_" + SpriteIndex.ToString("000") + "_D";
        iObg.GetComponent<UIButton>().disabledSprite = "button_" + SpriteIndex.ToString("000") + "_N";

        // Cooldown setup runs only when the button has no MBtnColdDown component yet.
        if (iObg.GetComponent<MBtnColdDown>() == null)
        {
            iObg.GetComponent<UIButton>().InitColdDown(2);
        }
    }

    public void OnClickBtn(GameObject iObg)
    {
        // Without an open UIMain, the click is ignored and no cooldown starts.
        if (UIs.GetUI<UIMain>() == null) { return; }

        iObg.GetComponent<UIButton>().ColdDown();

        D.Log("按下" + iObg.name);

        // The name is the decimal id from UpdateBtn. CastellanGuard opens the same UIMission
        // interface as Mission, and ids without a case, such as ManorGuard, only trigger the
        // cooldown.
        switch (byte.Parse(iObg.name))
        {
            case (byte)EFunctionColumns.RolesInfo:
                UIs.GetUI<UIMain>().OnClickMyRoles();
                break;
            case (byte)EFunctionColumns.MysteryScroll:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMysteryScroll);
                break;
            case (byte)EFunctionColumns.Bag:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIBag);
                break;
            case (byte)EFunctionColumns.Activity:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIActivity_Game);
                break;
            case (byte)EFunctionColumns.SecretSociety:
                UIs.GetUI<UIMain>().OnClickSecretSociety();
                break;
            case (byte)EFunctionColumns.Mission:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMission);
                break;
            case (byte)EFunctionColumns.RiversAndLakesRoad:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIPuzzle);
                break;
            case (byte)EFunctionColumns.CastellanGuard:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIMission);
                break;
            case (byte)EFunctionColumns.Leaderboard:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UILeaderboard);
                break;
            case (byte)EFunctionColumns.Town:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.Town);
                break;
            case (byte)EFunctionColumns.Feats:
                UIs.GetUI<UIMain>().OnClickOpenUI(EInterFaceKind.UIFeats);
                break;

            case (byte)EFunctionColumns.AskRolesInfo:
                UIs.GetUI<UIMain>().OnClickTeamHeroInfo();
                break;
        }
    }
    Transform GetTransform(Transform iTransform)
    {
        // Path to the red-dot sprite inside a button, which is shared by all red-dot calls in this
        // class.
        return iTransform.FindChild("Animation/Background/Sprite_ChatTip");
    }
    /// <summary>
    /// 确认功能辅助消息。
    /// </summary>
    public void ConfirmationMessage()
    {
        // j = 0 walks the horizontal row under m_BtnParent[0] and j = 1 walks the vertical row
        // under m_BtnParent[1].
        for (int j = 0; j < 2; j++)
        {
            int tMax = j == 0 ? m_HorizontalQuantity : m_VerticalQuantity;

            if (j == 0 && m_Horizontal == null || j == 0 && m_Horizontal.Length == 0) { tMax = 0; }
            if (j == 1 && m_Vertical == null || j == 1 && m_Vertical.Length == 0) { tMax = 0; }
            
            for (int i = 0; i < tMax; i++)
            {
                // Flat slot index matching m_UpdateMessage, so vertical slot 0 maps to 7.
                int tIndex = j == 0 ? i : i + m_HorizontalQuantity;
                // For j = 1 and i = 0 the path is "Btn_8/<vertical[0]>", matching the name
                // UpdateBtn gave the button.
                Transform tBtn = m_BtnParent[j].FindChild("Btn_" + (j == 0 ? (i + 1).ToString() + "/" + m_Horizontal[i] : (i + m_HorizontalQuantity + 1).ToString() + "/" + m_Vertical[i]));
           
                if (tBtn != null)
                {
                    // Every red dot is hidden first; the per-function cases below can then set it
                    // again.
                    GetTransform(tBtn).SetActive(false);

                    Transform tTrafEffect = tBtn.FindChild("Effects");

                    // RiversAndLakesRoad gets an Effects child at a fixed offset with the effect
                    // played inside it. If Effects exists but is empty, the effect is played on
                    // the button itself.
                    if ((j == 0 ? m_Horizontal[i] : m_Vertical[i]) == (byte)EFunctionColumns.RiversAndLakesRoad)
                    {
                        if (tTrafEffect == null)
                        {
                            GameObject tObg = new GameObject();
                            tObg.transform.parent = tBtn;
                            tObg.transform.localPosition = new Vector3(8.4f,-7.8f,0f);
                            tObg.transform.localScale = Vector3.one;
                            tObg.name = "Effects";
                            Effect.Play(5043, tObg.transform, Vector3.zero, Vector3.zero, 1, 1);
                        }
                        else if (tTrafEffect.childCount == 0)
                        {
                            Effect.Play(5043, tBtn, Vector3.zero, Vector3.zero);
                        }

         
                    }
                    else
                    {
                        // A reused button may still carry Effects from an earlier
                        // RiversAndLakesRoad id, so any other function removes it.
                        if (tTrafEffect != null)
                        {
                            Destroy(tTrafEffect.gameObject);
                        }
                    }

                     // Some functions refresh their red dot once here, while Activity,
                     // SecretSociety and RiversAndLakesRoad register the slot for the timer
                     // callback instead.
                     switch (j == 0 ? m_Horizontal[i] : m_Vertical[i])
                        {
                            case (byte)EFunctionColumns.RolesInfo:
				
					        Singleton<RedDotMessage>.Inst.SetRedDot(GetTransform(tBtn), ERedDotInfo.MainUIWarrior, false);
                        break;
					
						case (byte)EFunctionColumns.Bag:
								
                        Singleton<RedDotMessage>.Inst.SetRedDot(GetTransform(tBtn), ERedDotInfo.Bag, false);
                        break;
						
					    case (byte)EFunctionColumns.Activity:
				
						UpdateConfirmationMessage(tBtn, tIndex, (byte)EFunctionColumns.Activity);
                        break;

					    case (byte)EFunctionColumns.SecretSociety:
						// Without a guild, the slot is neither registered nor given a guild red
						// dot.
						if (Singleton<Society>.Inst.m_IsHaveGuild == false) 
						{
							break;
						}

						UpdateConfirmationMessage(tBtn, tIndex, (byte)EFunctionColumns.SecretSociety);

						if (Singleton<Society>.Inst.GetActivityRedPoint() >=0)
						{
							Singleton<RedDotMessage>.Inst.SetRedDot(GetTransform(tBtn), ERedDotInfo.Guild, false);
						}

						
                        break;
						case (byte)EFunctionColumns.Mission:
                      Singleton<RedDotMessage>.Inst.SetRedDot(GetTransform(tBtn), ERedDotInfo.Mission, false);
                        break;

                    case (byte)EFunctionColumns.RiversAndLakesRoad:
                        UpdateConfirmationMessage(tBtn, tIndex, (byte)EFunctionColumns.RiversAndLakesRoad);
                        break;
                    case (byte)EFunctionColumns.CastellanGuard:
					break;
                    case (byte)EFunctionColumns.Leaderboard:
					break; 
                    case (byte)EFunctionColumns.Town:
					break;
                    case (byte)EFunctionColumns.ManorGuard:
					break;

					case (byte)EFunctionColumns.Feats:
					Singleton<RedDotMessage>.Inst.SetRedDot(GetTransform(tBtn), ERedDotInfo.AchievementData, false);
					break;
                    case (byte)EFunctionColumns.AskRolesInfo:
					break;
                }
                }
            }
        }

        // Ends the rebuild so Update polls the timer again, then has the controller send
        // MysteryScrollPoint, the kind this class observes through UpdateData.
        m_IsSetBtn = false;
        Singleton<RedDotController>.Inst.SendMessage(ERedDotInfo.MysteryScrollPoint);
    }

    /// <summary>
    /// 更新确认消息
    /// </summary>
    /// <param name="iTraf"></param>
    /// <param name="iBtnIndex"></param>
    public void UpdateConfirmationMessage(Transform iTraf, int iIndex ,byte iBtnIndex)
    {
        // Records a slot for the timer callback. A later UpdateBtn that changes or empties the
        // slot resets it.
        m_UpdateMessage[iIndex] = iBtnIndex;
        m_UpdateMessageTraf[iIndex] = iTraf;
    }

    /// <summary>
    /// 询问是否存在这个模块
    /// </summary>
    /// <param name="iEFunctionColumns"></param>
    /// <returns></returns>
    public bool InquireBtn(EFunctionColumns iEFunctionColumns)
    {
        // Flattens the current rows in the same way as UpdateBtn and reports whether any slot
        // holds the given id.
        int tMax = m_HorizontalQuantity + m_VerticalQuantity;
        byte[] tOldByte = new byte[tMax];
  
        for (int i = 0; i < tMax; i++)
        {
            tOldByte[i] = i <= (byte)m_HorizontalQuantity - 1 ? m_Horizontal != null ? m_Horizontal[i] : (byte)0 : m_Vertical != null ? m_Vertical[i - m_HorizontalQuantity] : (byte)0;

            if (tOldByte[i] == (byte)iEFunctionColumns)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// 协议调用消息
    /// </summary>
    /// <param name="iEFunctionColumns"></param>
    public void UpdateProtocolMessage(EFunctionColumns iEFunctionColumns)
    {
        // Marks every slot registered with this id; of the timer cases, only SecretSociety reads
        // and clears the flag.
        int tMax = m_HorizontalQuantity + m_VerticalQuantity;
  
        for (int i = 0; i < tMax; i++)
        {
            if (m_UpdateMessage[i] == (byte)iEFunctionColumns)
            {
                m_UpdateProtocolMessage[i] = true;
            }
        }
    }
}
