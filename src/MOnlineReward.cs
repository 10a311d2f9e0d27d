/*
 * Drives the online-reward panel: one item slot per online reward entry, a progress bar toward the
 * next tier, and claim buttons. SetItemFrame builds the slots once by cloning the "A1" template,
 * naming each "Item_" plus the entry Id. GetRevice_OnClick parses that Id back out of the name to
 * send a claim request. Check_Time sets every slot's state from role flags and the minutes elapsed
 * since the role's online-reward start time, and counts claimed entries into m_OnlineTagNum.
 * Update uses that count to choose the entry whose timer is shown, and at the daily refresh moment
 * it rebuilds the slot states.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// 便福利大派送子項目 - 線上領獎
/// </summary>
public class MOnlineReward : MonoBehaviour 
{
    public UILabel m_Lab_Title, m_Lab_Title2, m_Lab_Title3;
    public UIProgressBar m_ProgressBar_Time;
    public UIItemFrame m_ItemFrame;
    public UIButton m_Btn_Revice;
    public GameObject m_ItemFreamObj;
    public UILabel m_Lab_TimeMin;
    public UITexture m_Texture;

    /// <summary>
    /// Latches once the current tier's time is reached, so Update_Time stops recalculating until
    /// the daily refresh clears it.
    /// </summary>
    public bool m_IsGetTag = false;

    private bool m_IsInit = false, m_IsReadData = false;
    public DateTime m_ServerStartTime;
    /// <summary>
    /// Slot objects in the same order as m_OnlineWelfareList; Check_Time indexes both lists with
    /// the same i, so SetItemFrame must run first.
    /// </summary>
    List<GameObject> m_ItemObjList = new List<GameObject>() { };

    /// <summary>
    /// 顯示道具與數量
    /// </summary>
    public void SetItemFrame()
    {
        if (!m_IsInit)
        {
            m_Lab_Title.text = Text.Get(611156);
            m_Lab_Title2.text = Text.Get(611157);
            m_Lab_Title3.text = Text.Get(611205);
            // Takes the server start date with the time set to the daily refresh hour.
            m_ServerStartTime = new DateTime(Singleton<Role>.Inst.serverStartTime.Year, Singleton<Role>.Inst.serverStartTime.Month, Singleton<Role>.Inst.serverStartTime.Day, (int)Consts.DAILY_REFRESH_HOUR, 0, 0);
            UIFrame UI = UIs.GetUI<UIFrame>();
            // A single item frame is placed inside the "A1" template, so every clone made below
            // carries its own copy of it.
            GameObject itemFrameObj = UI.GetItemFrameObj(true, false, false, false, false, false, false, false);
            itemFrameObj.transform.parent = m_ItemFreamObj.FindChild("A1").transform;
            itemFrameObj.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
            itemFrameObj.transform.localPosition = new Vector3(-100f, -12f, 0f);
            m_ItemFrame = itemFrameObj.GetComponent<UIItemFrame>();
            m_ItemFrame.SetActive(false);
            for (int i = 0; i < Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList.Count; i++)
            {
                GameObject _ItemObj = (GameObject)Instantiate(m_ItemFreamObj.FindChild("A1").gameObject);
                _ItemObj.transform.parent = m_ItemFreamObj.transform;
                _ItemObj.transform.localScale = new Vector3(1, 1, 1);
                // Slots are spaced 132 units apart from x 10; the third slot (i = 2) sits at 274.
                _ItemObj.transform.localPosition = new Vector3(10 + 132 * i, -30f, 0);
                _ItemObj.name = "Item_" + Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[i].Id;
                _ItemObj.SetActive(true);
                _ItemObj.FindChild("Back").gameObject.SetActive(false);
                // Finds the frame copy inside the clone by its "(Clone)" name; after the loop,
                // m_ItemFrame refers to the last slot's frame.
                m_ItemFrame = _ItemObj.FindChild("ItemFrameObj(Clone)").GetComponent<UIItemFrame>();
                m_ItemFrame.SetActive(true);
                m_ItemObjList.Add(_ItemObj);
                //設定道體
                m_ItemFrame.SetWelfare(Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[i].welfaredata[0].Item_ID, Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[i].welfaredata[0].Item_Count);
               
            }
            // Hides the frame left in the template so only the clones show it.
            itemFrameObj.SetActive(false);
            m_IsInit = true;

        }
    }
    /// <summary>
    /// 預覽
    /// </summary>
    /// <param name="iObj"></param>
    public void GetRevice_OnClick(GameObject iObj)
    {
        // Drops the five-character prefix from a name like "Item_12" to get 12; int.Parse throws
        // if the rest is not a number.
        string _String = iObj.name.Substring(5);
        int _index = int.Parse(_String);
        // The claim packet is sent only if the Id matches a loaded entry; otherwise it is only
        // logged.
        if (Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList.Exists(item => item.Id == _index))
        {
            Packet _Pakcet = Packet.GetTemp();
            _Pakcet.Add((ushort)_index);
            ClientSocket.Send(9, 59, _Pakcet, true, true);
        }
        else
        {
            D.Log("串檔表種類8中找不到這個ID = " + _index);
        }
    }
    /// <summary>
    /// 檢查身上線上獎勵
    /// </summary>
    public void Check_Time()
    {
        // The count is rebuilt from the flags on every call, so it matches the claimed entries in
        // the list.
        Singleton<Welfare_Surprise>.Inst.m_OnlineTagNum = 0;
       
        for (int i = 0; i < Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList.Count; i++)
        {
           
            UIButton _Btn = m_ItemObjList[i].FindChild("Btn_1").GetComponent<UIButton>();
            // A set TagID flag means the entry is already claimed: the button is hidden and the
            // Back cover is shown.
            if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray, (int)Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[i].TagID))
            {
                D.Log("Btn_" + i + "標記=" + Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[i].TagID + "_______幹我身上竟然有");
                _Btn.SetActive(false);
                IconMask_Success(m_ItemObjList[i]);
                Singleton<Welfare_Surprise>.Inst.m_OnlineTagNum++;
            }
            else
            {
                D.Log("Btn_" + i + "標記=" + Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[i].TagID + "_______身上沒有YA");
                TimeSpan _Time = Singleton<Role>.Inst.serverDateTime - Singleton<Role>.Inst.m_OnlineReward;
                // Once enough minutes have passed, the first entry becomes claimable. Later
                // entries also need their TagKind flag set, or they stay disabled.
                if (_Time.TotalMinutes>= Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[i].TargetNum)
                {
                    if (i == 0)
                    {
                        Receive_Success(m_ItemObjList[i]);
                        UIWelfare_Surprise UI = UIs.GetUI<UIWelfare_Surprise>();
                        UI.m_MainDragUI.FindChild("Btn_9/Animation/Sprite_ChatTip").gameObject.SetActive(true);
                    }
                    else
                    {
                        if (Function.GetFlag(Singleton<Role>.Inst.m_RDBFlagS.m_FlagsByteArray,(int)Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[i].TagKind))
                        {
                            Receive_Success(m_ItemObjList[i]);
                        }
                        else
                        {
                            IconMask_Defeated(m_ItemObjList[i]);
                            Receive_Defeated(m_ItemObjList[i]);
                        }
                    }
                    
                }
                else
                {
                    IconMask_Defeated(m_ItemObjList[i]);
                    Receive_Defeated(m_ItemObjList[i]);
                }
            }
            // White is forced for both the default and disabled colours, so only the sprite choice
            // marks the state.
            _Btn.defaultColor = new Color(1, 1, 1, 1);
            _Btn.disabledColor = new Color(1, 1, 1, 1);

        }
        // Four or more claimed entries switch the timer label to its final text.
        if (Singleton<Welfare_Surprise>.Inst.m_OnlineTagNum >= 4)
        {
            m_Lab_TimeMin.text = Text.Get(611186);

        }
    }
    /// <summary>
    /// 領取成功
    /// </summary>
    /// <param name="iObj"></param>
    void Receive_Success(GameObject iObj)
    {
        // Enables the claim button with the N/D sprite pair and the receive colour.
        iObj.FindChild("Btn_1").GetComponent<UIButton>().normalSprite = "button_002_N";
        iObj.FindChild("Btn_1").GetComponent<UIButton>().hoverSprite = "button_002_N";
        iObj.FindChild("Btn_1").GetComponent<UIButton>().pressedSprite = "button_002_D";
        iObj.FindChild("Btn_1").GetComponent<UIButton>().disabledSprite = "button_002_N";
        iObj.FindChild("Btn_1/Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
        iObj.FindChild("Btn_1/Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_ReceiveColor;
        iObj.FindChild("Btn_1").GetComponent<BoxCollider>().enabled = true;
    }
    /// <summary>
    /// 領取失敗
    /// </summary>
    /// <param name="iObj"></param>
    void Receive_Defeated(GameObject iObj)
    {
        // Uses the D sprite for every state and turns off the collider, so the button cannot be
        // clicked.
        UIButton _Btn = iObj.FindChild("Btn_1").GetComponent<UIButton>();
        _Btn.normalSprite = "button_002_D";
        _Btn.normalSprite = "button_002_D";
        _Btn.hoverSprite = "button_002_D";
        _Btn.disabledSprite = "button_002_D";
        _Btn.FindChild("Animation/Label").GetComponent<UILabel>().text = Text.Get(113);
        _Btn.FindChild("Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_NotReceiveColor;
        iObj.FindChild("Btn_1").GetComponent<BoxCollider>().enabled =false;
    }
    /// <summary>
    /// 領取過
    /// </summary>
    /// <param name="iObj"></param>
    void Receive_Over(GameObject iObj)
    {
        UIButton _Btn = iObj.FindChild("Btn_1").GetComponent<UIButton>();
        _Btn.normalSprite = "button_002_D";
        _Btn.normalSprite = "button_002_D";
        _Btn.hoverSprite = "button_002_D";
        _Btn.disabledSprite = "button_002_D";

        _Btn.FindChild("Btn_1/Animation/Label").GetComponent<UILabel>().text = Text.Get(114);
        _Btn.FindChild("Btn_1/Animation/Label").GetComponent<UILabel>().color = Singleton<Welfare_Surprise>.Inst.m_NotReceiveColor;
        iObj.FindChild("Btn_1").GetComponent<BoxCollider>().enabled = false;
    }

    private void IconMask_Success(GameObject iObj)
    {
        // Shows the Back cover and hides the button on a claimed slot; IconMask_Defeated reverses
        // both.
        iObj.FindChild("Back").gameObject.SetActive(true);
        iObj.FindChild("Btn_1").gameObject.SetActive(false);
    }
    private void IconMask_Defeated(GameObject iObj)
    {
        iObj.FindChild("Back").gameObject.SetActive(false);
        iObj.FindChild("Btn_1").gameObject.SetActive(true);
    }
    /// <summary>
    /// 線上福利的texcture
    /// </summary>
    public void OnLineWelfare_Texture()
    {
        TextureManager.Load("BG_8010", m_Texture);
        D.Log("OnLineWelfare_Texture");
    }

    /// <summary>
    /// 線上獎勵時間
    /// </summary>
    /// <param name="iData"></param>
    void Update_Time(MallEventData iData)
    {
        if (!m_IsGetTag)
        {
            TimeSpan Time;
            Time = Singleton<Role>.Inst.serverDateTime - Singleton<Role>.Inst.m_OnlineReward;
            // Fraction of the tier's required minutes that have passed; for example, 6 of 10
            // minutes gives a bar value of 0.6.
            float Value = (float)Time.TotalMinutes/iData.TargetNum;
            if (Value>= 1.0f)
            {
                //可以領獎囉
                m_IsGetTag = true;
                m_ProgressBar_Time.value = 1.0f;
                m_Lab_TimeMin.text = Text.Get(611197);
                Check_Time();
                // 小紅點
                UIWelfare_Surprise ui = UIs.GetUI<UIWelfare_Surprise>();
                ui.m_MainDragUI.FindChild("Btn_9/Animation/Sprite_ChatTip").gameObject.SetActive(true);
            }
            else
            {
                //時間倒數中
           
                m_IsGetTag = false;
                m_ProgressBar_Time.value = Value;
                // Time left until the tier is reached; only the Minutes and Seconds parts are
                // shown, so any whole hours are not displayed.
                TimeSpan _Time=Singleton<Role>.Inst.m_OnlineReward.AddMinutes(iData.TargetNum) - Singleton<Role>.Inst.serverDateTime;              
                string _String=_Time.Seconds.ToString();
                // Pads single-digit seconds, so 7 is shown as "07".
                if (_String.Length < 2)
                {
                 
                    m_Lab_TimeMin.text = string.Format(Text.Get(611155),_Time.Minutes,"0"+_String);
                }
                else
                {
              
                    m_Lab_TimeMin.text = string.Format(Text.Get(611155),_Time.Minutes,_Time.Seconds);
                }
            }

            
             
          
        }
        
    }

    void Update()
    {
      
        if (Singleton<Welfare_Surprise>.Inst.m_OnlineTagNum<4)
        {

            // Loads the reward list when it is empty before indexing it.
            if (Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList.Count == 0)
            {
                Singleton<Welfare_Surprise>.Inst.MallEventData();
                m_IsReadData = true;
            }
            // m_OnlineTagNum, the claimed count from Check_Time, serves as the index of the next
            // tier to time.
            Update_Time(Singleton<Welfare_Surprise>.Inst.m_OnlineWelfareList[Singleton<Welfare_Surprise>.Inst.m_OnlineTagNum]);
        }



        // Matches for every frame during second 1 of the refresh hour, so the refresh and
        // Check_Time can run several times in that second.
        if (Singleton<Role>.Inst.serverDateTime.Second == 1 && Singleton<Role>.Inst.serverDateTime.Minute == 0 && Singleton<Role>.Inst.serverDateTime.Hour == Consts.DAILY_REFRESH_HOUR)
        {
            UIWelfare_Surprise ui = UIs.GetUI<UIWelfare_Surprise>();
            ui.RedDot_OnlineReward();
            m_IsGetTag = false;
            Check_Time();
        }
    }
}
