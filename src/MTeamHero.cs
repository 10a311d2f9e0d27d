/*
 * Drives one hero card in the team list. In normal mode a click selects the card, or swaps the
 * hero in. In pill mode (UITeamHero.m_IsExpSend), holding a press for 0.8 s without the pointer
 * moving more than 10 units starts feeding pills again and again, and a quick tap feeds one. Each
 * feed step (ReExpBox) predicts level and experience locally in m_ReLV and m_ReExp and redraws the
 * bar, while ShowExp takes the server's hero data and counts replies. When feeding ends,
 * ShowCenterMeg reports the total experience, saves the pill count to UITeamHero and zeroes the
 * counters. Flags set by the press and release handlers are read by Update and by the coroutines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MTeamHero : MonoBehaviour
{
    /// <summary>
    /// Seconds a press must be held to count as long. It is also stored in m_ClickRule to mark a
    /// session that came from a long press.
    /// </summary>
    private float m_LongClickTime = 0.8f;      //長按多久時間判定
    /// <summary>
    /// Base delay between feed steps; m_AddSpeed is subtracted from it as more pills are used.
    /// </summary>
    private float m_SendProtocolTime = 0.15f;  //長按時每部使用道具速度
    /// <summary>
    /// Cooldown after a tap feed before another press can start feeding, applied through
    /// m_ClickRule in PreventDoubleClick.
    /// </summary>
    private float m_NextClickTime = 0.5f;      //連續兩次 點英雄時間

    public UISprite m_HeroHead;      //選擇英雄 
    public UILabel m_HeroName;      //顯示英雄名稱
    public UILabel m_HeroLV;        //顯示英雄等級
    public UILabel m_HeroType;      //顯示英雄種類
    public UILabel m_SelectWord;    //被選取時 文字框
    public UISprite m_SelectMask;   //遮罩
    public UISprite m_SelectBox;    //選取動畫
    public GameObject m_ExpObj;     //顯示經驗部分
    public UISprite m_ExpPic;       //經驗圖片

    /// <summary>
    /// How far the pointer may drift on either axis from the press point before Update cancels the
    /// press.
    /// </summary>
    private const byte m_MouseRange = 10; //滑鼠移動範圍
    private GameObject m_HeadPicObj;    
    /// <summary>
    /// Holds either m_LongClickTime or m_NextClickTime. OnReleaseHero compares it with
    /// m_LongClickTime to tell a running long-press session from a tap cooldown.
    /// </summary>
    private float m_ClickRule;
    private bool m_IsMoveMouse;         //只要滑鼠移動會變true, 收到協議返回會歸零
    private bool m_IsStartLongClick;    //按住不放
    private bool m_IsStarting;          //防止雙擊
    private bool m_IsMarkOneClick;     //狀態開始之後 會有一個 輕按的刪除
    public int m_DataIndex;            //標明英雄是第幾筆資料
    public ushort m_HeroID;
    public ushort m_ItemID;            //經驗丹的ID (使用在UITeamHero 餵英雄吃經驗秒數)
    private ushort m_SaveItemID;
    private uint m_SaveExpPillCount;   //使用經驗丹數量的存檔
    /// <summary>
    /// Counts pending long-press timers, so only the last press's timer can start feeding. The feed
    /// loop sets it back to 0 when it ends.
    /// </summary>
    private short m_CoroutineCount;    //防止數量出錯 存放協程數量用
    private ItemData m_ItemData;
    private uint m_TotalExp;           //算總經驗

    private WarriorSaveData m_DataTmp;      //存放資料使用
    /// <summary>
    /// Compared with m_BackProtocolCount in ShowExp; the summary appears once every sent request
    /// has been answered.
    /// </summary>
    private ushort m_SendProtocolCount;    //記錄送協議次數
    private ushort m_BackProtocolCount;    //記錄返回協議次數
    private ushort m_UseExpPillCount;      //記錄吃多少經驗丹
    /// <summary>
    /// Predicted experience and level, seeded from server data in ShowExp and advanced by each
    /// ReExpBox step.
    /// </summary>
    private uint m_ReExp;
    private ushort m_ReLV;
    private float m_MouseX;
    private float m_MouseY;
    private DateTime m_StartTime;
    private TimeSpan m_StopTime;

    /// <summary>
    /// Grows with the number of pills used, shortening the feed interval.
    /// </summary>
    private float m_AddSpeed;
    
    /// <summary>
    /// 頭像位置
    /// </summary>
    public void SetHaedPic(byte iICONID)
    {
        if (m_HeadPicObj == null)
        {
            m_HeadPicObj = UIs.GetUI<UIFrame>().GetHeroFrameObj();
        }
        m_HeadPicObj.transform.parent = m_HeroHead.transform.parent;
        // Shown at 0.8 scale with its collider off, so the frame itself takes no clicks.
        m_HeadPicObj.transform.localScale = new Vector2(0.8f, 0.8f);
        m_HeadPicObj.transform.localPosition = m_HeroHead.transform.localPosition;
        m_HeadPicObj.GetComponent<BoxCollider>().enabled = false;
        m_HeadPicObj.SetActive(true);

        m_HeadPicObj.GetComponent<UIHeroFrame>().SetRelationHeroPic(iICONID);
    }

    /// <summary>
    /// 顯示隊長
    /// </summary>
    public void ShowLeader()
    {
        if (m_HeadPicObj != null)
        {
            m_HeadPicObj.GetComponent<UIHeroFrame>().SetLeader();
        }
    }

    /// <summary>
    /// 關閉隊長
    /// </summary>
    public void CloseLeader()
    {
        if (m_HeadPicObj != null)
        {
            m_HeadPicObj.GetComponent<UIHeroFrame>().CloseLeaderPic();
        }
    }

    /// <summary>
    /// 關閉選取框
    /// </summary>
    public void CloseSelectBox(bool iIsSelectBox = false)
    {
            m_SelectWord.SetActive(iIsSelectBox);
            m_SelectMask.SetActive(iIsSelectBox);
    }

    /// <summary>
    /// 顯示出來吃掉的經驗丹
    /// </summary>
    public void ShowExp(bool iIsProtocolBack = false, WarriorSaveData iDataTmp = new WarriorSaveData())
    {
        // A default WarriorSaveData has npcId 0 and is ignored; that is what a call without
        // arguments passes.
        if (iDataTmp.npcId == 0) return;

        WarriorSaveData iData = iDataTmp;
        m_DataTmp = iData;
        m_ReExp = m_DataTmp.exp;
        m_ReLV = m_DataTmp.level;

        float fillValue;
        // Fill is experience divided by the next level's requirement. At exactly Role_LvMax it
        // divides by the current level's requirement, and above it the bar is full. Example: 50
        // experience with 200 needed gives 0.5.
        if (iData.level < Consts.Role_LvMax)
        {
            fillValue = (float)iData.exp / (float)Singleton<Data>.Inst.lvData[(ushort)(iData.level + 1)].m_KnightExp;
        }
        else if (iData.level > Consts.Role_LvMax)
        {
            fillValue = 1;
        }
        else
        {
            fillValue = (float)iData.exp / (float)Singleton<Data>.Inst.lvData[iData.level].m_KnightExp;
        }
        m_ExpPic.fillAmount = fillValue;

        // A hero at or above the player's level gets the Bar_00C sprite when it is above the
        // player, at max level, or has a full bar; otherwise it keeps its current sprite. A hero
        // below the player gets the Bar_00A sprite.
        if (iData.level >= Singleton<Role>.Inst.roleData.level)
        {
            if (iData.level < Consts.Role_LvMax) //英雄階級小於等於英雄最大等級
            {
                if (iData.exp >= Singleton<Data>.Inst.lvData[(ushort)(iData.level + 1)].m_KnightExp || iData.level > Singleton<Role>.Inst.roleData.level)
                {
                    m_ExpPic.spriteName = "Bar_00C";
                }
            }
            else //英雄階級已達最大等級
            {
                m_ExpPic.spriteName = "Bar_00C";
            }
        }
        else
        {
            m_ExpPic.spriteName = "Bar_00A";
        }

        // Each server reply adds the pill's effect value to m_TotalExp and counts the reply.
        if (iIsProtocolBack) //收到協議 使用顆數增加 計算總顆數
        {
            m_SaveExpPillCount++;
            if (Singleton<Data>.Inst.itemData.ContainsKey(m_ItemID))
            {
                m_ItemData = Singleton<Data>.Inst.itemData[m_ItemID];
                uint addExp = m_ItemData.effects[1].value;
                m_TotalExp += addExp;
            }
            Audio.PlaySound(30026);
            m_BackProtocolCount++;
        }

        // Takes the pill currently chosen in UITeamHero for later steps.
        m_ItemID = UIs.GetUI<UITeamHero>().m_SendItemID;

        // The summary appears here only once the press is no longer held, or has been dragged, and
        // every sent request has a reply; both counters then restart.
        if (m_IsMoveMouse || !m_IsStartLongClick)
        {
            if (iIsProtocolBack && m_SendProtocolCount == m_BackProtocolCount)
            {
                ShowCenterMeg();
                m_SendProtocolCount = 0;
                m_BackProtocolCount = 0;
            }
        }
    }

    /// <summary>
    /// 取得從父類傳來的 道具ID
    /// </summary>
    public void GetItemID(ushort iItemID)
    {
        // Switching pills during a long-press session ends it with a summary for the old pill
        // before the new ID is stored.
        if (m_ItemID != iItemID && m_IsStartLongClick) //使用中 道具已變動(由覆蓋開始)
        {
            ShowCenterMeg();
            StopUseExpPill();
        }
        m_ItemID = iItemID;
    }

    /// <summary>
    /// 製作Frame, 判斷是否要加入使用的道具,並做出提示(道具用完,人物等級大於玩家等級)
    /// </summary>
    private void UsePill()
    {
        WarriorSaveData iData = Singleton<Warrior>.Inst.GetWarrior(Singleton<Warrior>.Inst.GetWarriorIndex(m_HeroID));
        // Refuses when the hero is above the player's level, or is at it with a full bar or at
        // Role_LvMax. Otherwise it sends one pill request and counts it when a pill is selected.
        if (iData.level >= Singleton<Role>.Inst.roleData.level) //大於或等於 玩家等級
        {
            if (iData.level > Singleton<Role>.Inst.roleData.level) //高於玩家等級, 不再給功了
            {
                D.Log("俠客等級大於玩家等級"); return;
            }
            
            if (iData.level < Consts.Role_LvMax) // 未達最大等級
            {
                if (iData.exp >= Singleton<Data>.Inst.lvData[(ushort)(iData.level + 1)].m_KnightExp) //是否英雄經驗已滿
                {
                    UIs.AddCenterMessage(string.Format(Text.Get(2240), new object[] { }));
                    D.Log("俠客經驗已滿"); return;
                }
            }
            else
            {
                UIs.AddCenterMessage(string.Format(Text.Get(2240), new object[] { }));
                D.Log("俠客等級已滿"); return;
            }
        }

        UIs.GetUI<UITeamHero>().SendProtocol_5_102(m_DataIndex, m_HeroID, 1);

        if (UIs.GetUI<UITeamHero>().m_SendItemID > 0)
        {
            m_SendProtocolCount++;
        }
        D.Log("嗯 這是經驗丹 英雄扭");
    }

    /// <summary>
    /// 顯示經驗丹顆數
    /// </summary>
    public void ShowCenterMeg()
    {
        // CountExp runs first so m_TotalExp is rebuilt from m_UseExpPillCount. SaveProtocolList
        // must read the count before it is zeroed below.
        CountExp();
        SaveProtocolList(); //協議存檔
        if (m_TotalExp > 0) //狀態開始中
        {
            string expStr = m_TotalExp.ToString();
            UIs.AddCenterMessage(
            string.Format(Text.Get(2239), ItemUtil.SetItemNameAndColor(m_ItemData.Id), expStr));
        }        
        D.LogWarning("你吃了 " + m_UseExpPillCount + " 顆經驗丹");
        m_TotalExp = 0;
        m_SaveExpPillCount = 0; //把數量歸零
        m_UseExpPillCount = 0;  //把累積的經驗丹個數歸零(但要先把個數載入協議)
    }

    /// <summary>
    /// 顯示出 中間提示訊息 要算到的經驗值, 要取得法訊息的道具ID
    /// </summary>
    private void CountExp()
    {
        if (Singleton<Data>.Inst.itemData.ContainsKey(m_ItemID))
        {
            m_ItemData = Singleton<Data>.Inst.itemData[m_ItemID];
            uint addExp = m_ItemData.effects[1].value;
            // Example: an effect value of 100 and 7 pills give 700. If the item is unknown,
            // m_TotalExp keeps its old value.
            m_TotalExp = addExp * m_UseExpPillCount;
        }
    }

    /// <summary>
    /// 把協議存起來
    /// </summary>
    private void SaveProtocolList()
    {
        // Hands UITeamHero the pill count, then the predicted level and experience.
        UIs.GetUI<UITeamHero>().SavePillList(m_ItemID, m_UseExpPillCount, m_HeroID);
        UIs.GetUI<UITeamHero>().HeroDataChange(m_HeroID, m_ReLV, m_ReExp);
    }

    /// <summary>
    /// 點擊英雄 反白色選框
    /// </summary>
    public void OnClickSelect()
    {
        if (!UIs.GetUI<UITeamHero>().m_IsExpSend) //不在經驗丹狀態中
        {
            // The first click marks the card. A second click on a marked card calls ChangeMember
            // only if IsCheckMemder approves.
            if (!m_SelectWord.isActiveAndEnabled)
            {
                m_SelectWord.SetActive(true);
                m_SelectMask.SetActive(true);
                UIs.GetUI<UITeamHero>().UpSelectBox(m_HeroID);
            }
            else
            {
                if (UIs.GetUI<UITeamHero>().IsCheckMemder(m_HeroID))
                {
                    UIs.GetUI<UITeamHero>().ChangeMember(m_HeroID);
                }
                else
                {
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// 開始計時 (點下)
    /// </summary>
    public void OnPressHero()
    {
        if (UIs.GetUI<UITeamHero>().m_IsExpSend) //在經驗丹規則的狀態
        {
            // In pill mode, records the press time, calls ElseHoerColliderSW with false, clears
            // the reply counters and starts the long-press timer.
            m_StartTime = DateTime.Now;
            if (UIs.GetUI<UITeamHero>() != null && UIs.Visible<UITeamHero>())
            {
                UIs.GetUI<UITeamHero>().ElseHoerColliderSW(gameObject, false);
            }
            m_SaveExpPillCount = 0;
            m_SendProtocolCount = 0;
            m_BackProtocolCount = 0;
            StartCoroutine(WaitLongClickTime());
        }
        else
        {
            // Normal mode only records the press point, so that Update can spot a drag that
            // cancels the click.
            m_IsStartLongClick = true;
            CatchMouseLocalPosition(); //清一下..狀態重回點擊時..原本的滑鼠狀態不會消掉
        }
    }

    /// <summary>
    /// 放開 結束計時
    /// </summary>
    public void OnReleaseHero()
    {
        if (UIs.GetUI<UITeamHero>().m_IsExpSend) //在經驗丹規則的狀態
        {
            // The duration is only logged.
            m_StopTime = DateTime.Now - m_StartTime;
            if (UIs.GetUI<UITeamHero>() != null && UIs.Visible<UITeamHero>())
            {
                UIs.GetUI<UITeamHero>().ElseHoerColliderSW(gameObject, true);
            }

            D.LogWarning("你吃丹花了 : " + m_StopTime.Minutes + " 分" + m_StopTime.Seconds + " 秒");
            // Releasing during a long-press session cuts it short with a message. Because
            // ResetVaule clears m_IsStartLongClick, WaitTimeSendProtocol leaves its loop on its
            // next step and shows the summary there.
            if (m_IsStarting && m_ClickRule != m_LongClickTime) //還在狀態中
            {
                UIs.AddCenterMessage(Text.Get(2256)); //中斷訊息
                ResetVaule();
                return;
            }

            // A quick tap that did not move, outside the cooldown, feeds one pill and reports it.
            // It then sets the cooldown to m_NextClickTime; PreventDoubleClick clears m_IsStarting
            // after m_ClickRule seconds.
            if (m_IsStartLongClick && !m_IsStarting && !m_IsMoveMouse)
            {
                m_IsStarting = true;
                ReExpBox();
                ShowCenterMeg();
                m_ClickRule = m_NextClickTime;
            }
            else
            {
                D.LogWarning(m_UseExpPillCount);
            }
            ResetVaule();
            StartCoroutine(PreventDoubleClick());
        }
        else
        {
            // In normal mode, a release without a drag counts as a click.
            if (!m_IsMoveMouse)
            {
                OnClickSelect(); //點擊英雄事情
            }
            ResetVaule();
        }
    }

    private void ResetVaule()
    {
        m_IsMoveMouse = false;
        m_IsStartLongClick = false;
    }


    void Update()
    {
        // The drag check runs only while a press is held and before a session starts. Once
        // m_IsMoveMouse is set, it blocks both the tap path and the long-press path.
        if (!m_IsStarting && m_IsStartLongClick && !m_IsMoveMouse)
        {
            if (Mathf.Abs(m_MouseX - Input.mousePosition.x) > m_MouseRange ||
                Mathf.Abs(m_MouseY - Input.mousePosition.y) > m_MouseRange)
            {
                D.Log("滑鼠動到就不繼續了");
                m_IsMoveMouse = true;
            }
        }
    }

    /// <summary>
    /// 判斷是否為長按(0.8)
    /// </summary>
    IEnumerator WaitLongClickTime()
    {
        CatchMouseLocalPosition();
        m_IsStartLongClick = true;
        // Every press increments the counter. After the wait, only the timer that brings the count
        // back to zero goes on, so rapid repeated presses cannot start several loops.
        m_CoroutineCount++;
        yield return new WaitForSeconds(m_LongClickTime);
        m_CoroutineCount--;
        if (m_CoroutineCount > 0) yield break; 
        if (m_IsStartLongClick && !m_IsStarting && !m_IsMoveMouse)
        {
            StartCoroutine(WaitTimeSendProtocol());
            // Incremented again, so timers from later presses exit while the loop runs.
            m_CoroutineCount++;
            m_IsStarting = true;
            m_ClickRule = m_LongClickTime;
        }
    }

    /// <summary>
    /// 使用經驗丹 的時間間格
    /// </summary>
    IEnumerator WaitTimeSendProtocol()
    {
        if (m_IsStartLongClick && !m_IsMoveMouse)
        {
            // Each step feeds one pill and schedules the next step; releasing or dragging breaks
            // the chain.
            ReExpBox(); //計算吃經驗的數量

            UIs.GetUI<UITeamHero>().SlideGridState(false);
            if (m_AddSpeed < m_SendProtocolTime)
            {
                // The speed-up is recomputed only while it is below the base delay. Example: after
                // 20 pills the wait is 0.15 - 0.1 = 0.05 s. At 30 pills it reaches 0.15 and stays
                // there, so later waits are zero.
                m_AddSpeed = (float)m_UseExpPillCount / 200;
            }
            yield return new WaitForSeconds(m_SendProtocolTime - m_AddSpeed);
            StartCoroutine(WaitTimeSendProtocol());
        }
        else
        {
            // When the loop ends it resets the speed and the timer count, calls
            // SlideGridState(true), and shows the summary unless the press ended in a drag.
            m_AddSpeed = 0;
            m_CoroutineCount = 0;
            UIs.GetUI<UITeamHero>().SlideGridState(true);
            if (!m_IsMoveMouse) 
            { 
                ShowCenterMeg(); //顯示消費提示
            }
        }
    }

    public void StopUseExpPill()
    {
        m_IsStartLongClick = false;
    }

    /// <summary>
    /// 紀錄當下的滑鼠位置
    /// </summary>
    private void CatchMouseLocalPosition()
    {
        m_MouseX = Input.mousePosition.x;
        m_MouseY = Input.mousePosition.y;
    }

    /// <summary>
    /// 防止雙擊
    /// </summary>
    IEnumerator PreventDoubleClick()
    {
        yield return new WaitForSeconds(m_ClickRule);
        m_IsStarting = false;
    }

    private bool m_IsStartUseExpill;
    /// <summary>
    /// 使用經驗丹
    /// </summary>
    private void ReExpBox()
    {
        // The guard is set below and cleared both at the normal end and by FullLV on each capped
        // exit.
        if (m_IsStartUseExpill) return;
        if (m_ItemID <= 0) return;

        m_IsStartUseExpill = true;

        m_ItemData = Singleton<Data>.Inst.itemData[m_ItemID];
        ushort addExp = m_ItemData.effects[1].value;

        // Stops when the hero is above the player's level or at Role_LvMax, or is at the player's
        // level with the next requirement already met.
        if (m_ReLV > Singleton<Role>.Inst.roleData.level || m_ReLV >= Consts.Role_LvMax) //英雄已達等級上限
        {
            FullLV();
            StopUseExpPill();
            UIs.AddCenterMessage(string.Format(Text.Get(2240), new object[] { }));
            D.Log("俠客經驗已滿");
            return;
        }
        else if (m_ReLV >= Singleton<Role>.Inst.roleData.level)
        {
            if(m_ReExp >= Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp) //經驗已滿
            {
                FullLV();
                StopUseExpPill();
                UIs.AddCenterMessage(string.Format(Text.Get(2240), new object[] { }));
                D.Log("俠客經驗已滿"); 
                return;
            }
        }

        m_ReExp += addExp;
        float fillValue;
        // At the player's level the hero cannot level up, so experience is capped at the next
        // requirement and the bar fills.
        if (m_ReLV == Singleton<Role>.Inst.roleData.level) //英雄LV 等於 玩家LV
        {
            if (m_ReExp >= Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp)
            {
                m_ReExp = Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp;
                fillValue = 1;
            }
            else
            {
                fillValue = (float)m_ReExp / (float)Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp;
            }
        }
        else
        {
            if (m_ReExp >= Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp) //英雄升級判斷
            {
                // Level ups roll over repeatedly. Example: needs of 100 then 150 with experience
                // 260 give 2 levels and 10 left over. The loop stops at Role_LvMax or the player level.
                do
                {
                    m_ReExp -= Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp;
                    ++m_ReLV;
                } while (m_ReLV < (ushort)Consts.Role_LvMax && m_ReLV < Singleton<Role>.Inst.roleData.level && m_ReExp >= Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp);

            }

            // Reaching Role_LvMax shows an empty bar.
            if (m_ReLV >= (ushort)Consts.Role_LvMax)
            {
                fillValue = 0;
            }
            else if (m_ReLV >= Singleton<Role>.Inst.roleData.level && m_ReExp >= Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp)
            {
                m_ReLV = Singleton<Role>.Inst.roleData.level;
                m_ReExp = Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp;
                fillValue = 1;
            }
            else
            {
                fillValue = (float)m_ReExp / (float)Singleton<Data>.Inst.lvData[(ushort)(m_ReLV + 1)].m_KnightExp;
            }
        }
        m_ExpPic.fillAmount = fillValue;

        // A full bar at the player's level ends feeding, but the pill just fed is still counted
        // below.
        if (fillValue >= 1 && Singleton<Role>.Inst.roleData.level == m_ReLV)
        {
            FullLV();
            StopUseExpPill();
            UIs.AddCenterMessage(string.Format(Text.Get(2240), new object[] { }));
            D.Log("俠客經驗已滿");
        }
        m_HeroLV.text = "[fcfad2]" + Text.Get(500039) + ":" + m_ReLV.ToString();
        
        Audio.PlaySound(30026, transform);
        // Each step that gets this far counts one pill and calls UITeamHero.ExpPillCountSub.
        m_UseExpPillCount++;
        UIs.GetUI<UITeamHero>().ExpPillCountSub();
        m_IsStartUseExpill = false;
    }

    private void FullLV()
    {
        // Shows the capped bar sprite and releases ReExpBox's re-entry guard for its early exits.
        m_ExpPic.spriteName = "Bar_00C";
        m_IsStartUseExpill = false;
    }
}
