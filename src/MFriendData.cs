/*
 * A UI row for one player in a friends screen, used for friends, recommendations, applications and
 * blocked players. InitFriendObj finds the child widgets by path and creates the head icon.
 * SetData, SetBaseData and SetSearchResultData then fill in the name, head, online date and power
 * send/get state. BtnControllerVer2 shows or hides buttons by the tab read from
 * Singleton<Friends>. The property setters write straight into labels, icons and colliders, so the
 * widget references must be assigned before any setter runs.
 */
using UnityEngine;

public class MFriendData : MonoBehaviour
{
    public Color m_SendWordColor;
    public Color m_GetWordColor;
    /// <summary>
    /// Scale and local position given to the head frame object in CreatHeadIcon, relative to
    /// m_Animation.
    /// </summary>
    private Vector3 HEAD_ICON_SIZE = new Vector3(0.75f, 0.75f, 0.75f);
    private Vector3 HEAD_ICON_POS = new Vector3(-246.6f, 2.0f, 0.0f);
    /// <summary>
    /// Set true by CloseApplyBtn and false by OpenApplyByn; on the Recommend tab BtnControllerVer2
    /// reads it to keep the Apply button hidden once an application was made.
    /// </summary>
    public bool m_IsApply;

    public UILabel m_LabSend;
    public UILabel m_LabGet;

    public BoxCollider m_SendCollider;
    public BoxCollider m_GetCollider;

    public int m_LoopIndex;
    public EPowerSendState m_CurSendType;
    public EPowerGetState m_CurGetType;
    public GameObject m_BntSend;
    public GameObject m_BtnGet;
    public GameObject m_BtnApply;
    public GameObject m_BtnRemove;
    public GameObject m_BtnAccept;
    public GameObject m_BtnDeny;
    public UIHeroFrame m_HeroFrame;
    public GameObject m_Animation;
    public uint m_RoleID;
    public byte m_Index;

    public int m_HeadID;
    public UILabel m_LabName;
    public UILabel m_LabOffLineDate;
    /// <summary>
    /// Month and day are only written into the date label when m_IsOnline is set to false, so they
    /// must be assigned before that setter runs, as SetData does; month 3 and day 14 give "3月14日".
    /// </summary>
    public byte m_OffLineMon = 0;
    public byte m_OffLineDay = 0;
    public GameObject m_LeaveWord;
    private bool IsOnline = false;
    /// <summary>
    /// Online hides both the offline date label and m_LeaveWord; offline shows both and rebuilds
    /// the date text from the stored month and day.
    /// </summary>
    public bool m_IsOnline
    {
        get { return IsOnline; }
        set
        {
            IsOnline = value;
            if (IsOnline)
            {
                m_LabOffLineDate.gameObject.SetActive(false);
                m_LeaveWord.SetActive(false);
            }
            else
            {
                m_LabOffLineDate.gameObject.SetActive(true);
                m_LeaveWord.SetActive(true);
                m_LabOffLineDate.text = m_OffLineMon + "月" + m_OffLineDay + "日";
            }
        }
    }

    #region Love
    public GameObject m_LoveIcon;
    private bool IsLove = false;

    public bool m_IsLove
    {
        get { return IsLove; }
        set
        {
            IsLove = value;
            if (m_IsLove)
            {
                m_LoveIcon.SetActive(true);
            }
            else
            {
                m_LoveIcon.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Light marks a send/get label that can still be acted on, dark one that is finished or
    /// unavailable.
    /// </summary>
    Color m_ColorLight = new Color32(212, 210, 178, 255);
    Color m_ColorDark = new Color32(146, 118, 89, 255);

    #endregion


    #region Send / Get 状態

    private byte SendState = 0;
    /// <summary>
    /// 0 maps to NotSend with a light label and a clickable button; 1 maps to SendEnd with a dark
    /// label and no clicks. Any other byte is stored but leaves m_CurSendType, colour and collider
    /// unchanged.
    /// </summary>
    public byte m_SendState
    {
        get { return SendState; }
        set
        {
            SendState = value;
            switch (SendState)
            {
                case 0:
                    m_CurSendType = EPowerSendState.NotSend;
                    m_LabSend.color = m_ColorLight;
                    m_SendCollider.enabled = true;
                    break;
                case 1:
                    m_CurSendType = EPowerSendState.SendEnd;
                    m_LabSend.color = m_ColorDark;
                    m_SendCollider.enabled = false;
                    break;
            }
        }
    }

    private byte GetState = 0;
    /// <summary>
    /// 0 (NotGet) and 2 (GetEnd) both give a dark, unclickable label; only 1 (WaitGet) turns the
    /// label light and enables the collider. Other values only update the stored byte.
    /// </summary>
    public byte m_GetState
    {
        get { return GetState; }
        set
        {
            GetState = value;
            switch (GetState)
            {
                case 0:
                    m_CurGetType = EPowerGetState.NotGet;
                    m_LabGet.color = m_ColorDark;
                    m_GetCollider.enabled = false;
                    break;
                case 1:
                    m_CurGetType = EPowerGetState.WaitGet;
                    m_LabGet.color = m_ColorLight;
                    m_GetCollider.enabled = true;
                    break;
                case 2:
                    m_CurGetType = EPowerGetState.GetEnd;
                    m_LabGet.color = m_ColorDark;
                    m_GetCollider.enabled = false;
                    break;
            }
        }
    }

    /// <summary>
    /// Works from the stored m_CurSendType and m_CurGetType; unlike BtnControl, its NotGet branch
    /// shows Send but leaves m_BtnGet's visibility as it was.
    /// </summary>
    private void SendGetBtnControl()
    {
        if (m_CurSendType == EPowerSendState.NotSend)
        {
            m_BntSend.SetActive(true);
            m_BtnGet.SetActive(false);
        }
        else if (m_CurGetType == EPowerGetState.NotGet)
        {
            m_BntSend.SetActive(true);
        }
        else
        {
            m_BntSend.SetActive(false);
            m_BtnGet.SetActive(true);
        }
    }

    /// <summary>
    /// Shows exactly one of Send and Get. Send wins if nothing was sent yet or nothing is waiting
    /// to be received; Get appears only when already sent and the get state is not NotGet. For
    /// example, SendEnd with WaitGet shows Get.
    /// </summary>
    private void BtnControl(EPowerSendState iSendState, EPowerGetState iGetState)
    {
        if (iSendState == EPowerSendState.NotSend)
        {
            m_BntSend.SetActive(true);
            m_BtnGet.SetActive(false);
        }
        else if (iGetState == EPowerGetState.NotGet)
        {
            m_BntSend.SetActive(true);
            m_BtnGet.SetActive(false);
        }
        else
        {
            m_BntSend.SetActive(false);
            m_BtnGet.SetActive(true);
        }
    }
    public enum EBtnType : byte
    {
        Send = 0,
        Get = 1,
        Apply = 2,
        Remove = 3,
    }
    #endregion

    #region NEW icon
    public GameObject m_NewIcon;
    private bool IsNew = false;

    /// <summary>
    /// The setter only toggles m_NewIcon; BtnControllerVer2 also sets that icon directly, without
    /// updating this flag.
    /// </summary>
    public bool m_IsNew
    {
        get { return IsNew; }
        set
        {
            IsNew = value;
            if (m_IsNew)
            {
                m_NewIcon.SetActive(true);
            }
            else
            {
                m_NewIcon.SetActive(false);
            }

        }
    }
    #endregion

    /// <summary>
    /// Must run before any setter or Set*Data call, since those use the references found here;
    /// every lookup path is relative to the "Animation" child.
    /// </summary>
    public void InitFriendObj()
    {
        #region Find Obj

        m_Animation = this.FindChild("Animation").gameObject;
        m_LabName = m_Animation.FindChild("Lab_Title1").GetComponent<UILabel>();
        m_LabOffLineDate = m_Animation.FindChild("Lab_Date").GetComponent<UILabel>();
        m_LoveIcon = m_Animation.FindChild("ICON2").gameObject;
        m_NewIcon = m_Animation.FindChild("ICON3").gameObject;

        m_BntSend = m_Animation.FindChild("Btn_1").gameObject;
        m_BtnGet = m_Animation.FindChild("Btn_2").gameObject;
        m_BtnApply = m_Animation.FindChild("Btn_3").gameObject;
        m_BtnRemove = m_Animation.FindChild("Btn_4").gameObject;
        m_BtnDeny = m_Animation.FindChild("Btn_5").gameObject;
        m_BtnAccept = m_Animation.FindChild("Btn_6").gameObject;

        m_LeaveWord = m_Animation.FindChild("Lab_LeaveWord").gameObject;

        // Captures the button label colours as they are before the send/get state setters recolour
        // them.
        m_SendWordColor = m_BntSend.FindChild("Animation/Label").GetComponent<UILabel>().color;
        m_GetWordColor = m_BtnGet.FindChild("Animation/Label").GetComponent<UILabel>().color;

        m_LabSend = m_BntSend.FindChild("Animation/Label").GetComponent<UILabel>();
        m_LabGet = m_BtnGet.FindChild("Animation/Label").GetComponent<UILabel>();

        m_SendCollider = m_BntSend.GetComponent<BoxCollider>();
        m_GetCollider = m_BtnGet.GetComponent<BoxCollider>();

        #endregion

        #region CreatHeadICON

        // SetSearchResultData also creates the head icon, but only if m_HeroFrame is still null.
        CreatHeadIcon();

        #endregion

    }

    public void InitSearchResObj()
    {
    }

    #region 按鈕狀態控制


    private void UiSetBtnColorLight(UILabel ilabel)
    {
        ilabel.color = m_ColorLight;
    }

    /// <summary>
    /// 控制按鈕出現隱藏
    /// </summary>
    /// <param name="iCutTab">所在分頁</param>
    public void BtnControllerVer2(EFriendTab iCutTab)
    {

        // The Friend tab hides only the apply-related buttons and NEW icon; Send/Get, love icon
        // and offline date stay as SetData left them. The other tabs hide Send and Get. A tab
        // value not listed here changes nothing.
        switch (iCutTab)
        {
            case EFriendTab.Friend:
                m_BtnApply.SetActive(false);
                m_BtnRemove.SetActive(false);
                m_BtnDeny.SetActive(false);
                m_BtnAccept.SetActive(false);
                m_NewIcon.SetActive(false);
                break;
            case EFriendTab.Recommend:
                m_BntSend.SetActive(false);
                m_BtnGet.SetActive(false);
                if (m_IsApply)
                {
                    m_BtnApply.SetActive(false);
                }
                else
                {
                    m_BtnApply.SetActive(true);
                }
                m_BtnRemove.SetActive(false);
                m_BtnDeny.SetActive(false);
                m_BtnAccept.SetActive(false);
                m_NewIcon.SetActive(false);
                m_LoveIcon.SetActive(false);
                m_LabOffLineDate.gameObject.SetActive(false);
                break;
            case EFriendTab.Apply:
                m_BntSend.SetActive(false);
                m_BtnGet.SetActive(false);
                m_BtnApply.SetActive(false);
                m_BtnRemove.SetActive(false);
                m_BtnDeny.SetActive(true);
                m_BtnAccept.SetActive(true);
                m_NewIcon.SetActive(true);
                m_LoveIcon.SetActive(false);
                m_LabOffLineDate.gameObject.SetActive(false);
                break;
            case EFriendTab.Black:
                m_BntSend.SetActive(false);
                m_BtnGet.SetActive(false);
                m_BtnApply.SetActive(false);
                m_BtnRemove.SetActive(true);
                m_BtnDeny.SetActive(false);
                m_BtnAccept.SetActive(false);
                m_NewIcon.SetActive(false);
                m_LoveIcon.SetActive(false);
                m_LabOffLineDate.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// 關閉申請好友按鈕
    /// </summary>
    public void CloseApplyBtn()
    {
        m_IsApply = true;
        m_BtnApply.SetActive(false);
    }

    public void OpenApplyByn()
    {
        m_IsApply = false;
        m_BtnApply.SetActive(true);
    }

    /// <summary>
    /// Shows Apply only when iIsHave is false; m_IsApply is not updated, so a later Recommend-tab
    /// refresh may reverse this.
    /// </summary>
    public void ApplyBtnControl(bool iIsHave)
    {
        m_BtnApply.SetActive(!iIsHave);
    }

    /// <summary>
    /// Hides Apply when Friends already holds an application record for this role id. Like the bool
    /// overload, it leaves m_IsApply untouched.
    /// </summary>
    public void ApplyBtnControl(uint iRoleId)
    {
        if (Singleton<Friends>.Inst.IsHaveInRecordApply(iRoleId))
        {
            m_BtnApply.SetActive(false);
        }
        else
        {
            m_BtnApply.SetActive(true);
        }
    }

    #endregion

    /// <summary>
    /// The head icon is created on demand because SetHeadData needs m_HeroFrame. The apply state is
    /// then reset so a reused row does not keep a previous result's hidden Apply button.
    /// </summary>
    public void SetSearchResultData(FriendSaveData iData)
    {
        if (m_HeroFrame == null)
        {
            CreatHeadIcon();
        }
        m_RoleID = iData.roleId;
        m_LabName.text = iData.name;
        SetHeadData(iData.level, iData.headId, iData.headFrameId);
        OpenApplyByn();  // 清空申請好友限制
    }

    /// <summary>
    /// The tab-based button pass runs last here, so for the buttons it touches it overrides what
    /// earlier steps set.
    /// </summary>
    public void SetBaseData(FriendSaveData iData)
    {
        SetHeadData(iData.level, iData.headId, iData.headFrameId);
        m_LabName.text = iData.name;
        m_RoleID = iData.roleId;
        BtnControllerVer2(Singleton<Friends>.Inst.m_CurTab);
    }

    /// <summary>
    /// The send/get setters recolour the labels and set the colliders. Button visibility, however,
    /// comes from iData.eSendState and eGetState passed to BtnControl, not from the m_Cur* values
    /// the setters derive.
    /// </summary>
    public void SetData(RoleFriendData iData)
    {
        m_SendState = iData.SendPowerState;
        m_GetState = iData.GetPowerState;

        m_OffLineMon = iData.FriendData.offlineMonth;
        m_OffLineDay = iData.FriendData.offlineDay;
        m_IsOnline = iData.FriendData.isOnline;
        // Best-friend status is looked up by role id in Friends, not taken from iData.
        m_IsLove = Singleton<Friends>.Inst.IsBestFriend(iData.FriendData.roleId);

        BtnControl(iData.eSendState, iData.eGetState);

        SetBaseData(iData.FriendData);
    }

    /// <summary>
    /// m_Animation must already be found, because the head frame object is reparented under it.
    /// </summary>
    public void CreatHeadIcon()
    {
        UIFrame tPlayerFrmae = UIs.GetUI<UIFrame>();
        //获取头像扱框
        GameObject headObj = tPlayerFrmae.GetHeroFrameObj();

        // Scale and position are set after reparenting, so they apply in the new parent's local
        // space.
        headObj.transform.parent = m_Animation.transform;
        headObj.transform.localScale = HEAD_ICON_SIZE;
        headObj.transform.localPosition = HEAD_ICON_POS;
        headObj.SetActive(true);
        m_HeroFrame = headObj.GetComponent<UIHeroFrame>();
    }

    /// <summary>
    /// Needs m_HeroFrame from CreatHeadIcon; the level, head id and frame id go straight to the
    /// frame.
    /// </summary>
    public void SetHeadData(ushort iLv, byte iHeadId, byte iHeadFrameId)
    {
        //设置主角头像,等级，头像扱
        m_HeroFrame.SetFriendIcon(iLv, iHeadId, iHeadFrameId);
    }
}
