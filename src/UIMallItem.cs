using System;
using UnityEngine;

/// <summary>
/// One shop card. It keeps its MallData so remaining stock, tag and countdown can be refreshed
/// without reloading the whole card.
/// </summary>
public class UIMallItem : MonoBehaviour
{
    /// <summary>
    /// The countdown shows hours and minutes, so it only needs redrawing once every 60 seconds.
    /// </summary>
    private const int CHANGE_COUNT_LABEL_TIME = 60;
    private const int ITEM_X = -76;
    private const int ITEM_Y = -7;
    private const byte SUNDAY_NUM = 7;

    public UILabel m_ItemName;
    public UILabel m_MonthPriceLabel;
    public UILabel m_NormalPriceLabel;
    public GameObject m_DiscountObj;
    public UILabel m_DiscountLabel;
    public UISprite m_TagSprite;
    public UISprite m_CostTypeSprite;//货币币种图片
    public GameObject m_ItemParentObj;
    UIItemFrame m_ItemScript;
    public UILabel m_ItemRemainNumLabel;
    public UILabel m_ItemCountTime;
    public GameObject m_MonthCardObj;
    private bool m_IsCountDown = false;
    private float m_CountTime = 0f;
    public ushort m_ShopItemID;
    public int m_SecretItemIndex = 0;
    public uint m_WelfareID;
    public ushort m_MallEventID;
    public GameObject m_SocietyMaskObj;
    public UILabel m_SocietyLevelLabel;
    private MallData m_MallData;

    public void Init()
    {
        InitItemObj();
    }

    void InitItemObj()
    {
        UIFrame _CurrentUIFrame = UIs.GetUI<UIFrame>();
        // Each card takes an item frame from UIFrame. Its collider is turned off so the click
        // reaches this card's own listener.
        m_ItemScript = _CurrentUIFrame.GetItemFrameObj().GetComponent<UIItemFrame>();
        m_ItemScript.transform.parent = m_ItemParentObj.transform;
        m_ItemScript.transform.localScale = Vector3.one;
        m_ItemScript.transform.localPosition = new Vector3(ITEM_X, ITEM_Y, -10);
        m_ItemScript.GetComponent<BoxCollider>().enabled = false;
        m_ItemScript.SetActive(true);
    }

    void Update()
    {
        if (m_IsCountDown)
        {
            m_CountTime += Time.deltaTime;

            if (m_CountTime > CHANGE_COUNT_LABEL_TIME)
            {
                m_CountTime = 0f;
                UpdateCountTime();
            }
        }
    }

    public void SetItemInfo(MallData iMallData, int iSecretItemIndex = 0)
    {
        m_MallData = iMallData;
        // An index of 0 means the item is not tracked per secret-store slot.
        m_SecretItemIndex = iSecretItemIndex;
        this.m_ShopItemID = iMallData.id;

        m_ItemScript.SetMallItemIcon(iMallData);
        ItemUtil.SetItemLabelName(m_ItemName, (ushort)iMallData.itemId);
        ItemUtil.SetItemLabelColor(m_ItemName, (ushort)iMallData.itemId);
        m_NormalPriceLabel.text = iMallData.originPrice.ToString();
        //设置月姬卡购买
        m_MonthCardObj.SetActive(false);
        if (iMallData.monthCardPrice != 0)
        {
            m_MonthPriceLabel.text = iMallData.monthCardPrice.ToString();
            m_MonthCardObj.SetActive(true);
        }

        if (MallUtil.IsInDiscountTime(iMallData))
        {
            m_DiscountLabel.text = iMallData.discountPrice.ToString();
            m_DiscountObj.SetActive(true);
        }
        else
        {
            m_DiscountObj.SetActive(false);
        }

        UpdateTag();
        UpdateRemainLabel();

        // The countdown is reset and drawn at once, so a reused card never shows the previous
        // item's time.
        m_CountTime = 0f;
        m_IsCountDown = true;
        UpdateCountTime();
        //币种图片
        switch (iMallData.costType)
        {
            case 1:   //金币
                m_CostTypeSprite.spriteName = "3005";
                break;
            case 2:    //钻石
                m_CostTypeSprite.spriteName = "3003";
                break;
            case 3:   //荣耀勋章
                m_CostTypeSprite.spriteName = "3007";
                break;
            case 4:	  //军团贡献
                m_CostTypeSprite.spriteName = "3008";
                break;
        }

        // 军团等级檢查
        m_SocietyMaskObj.SetActive(false);
        // storeTypeStr is compared with EMallType as a byte; only guild-store items get the level
        // lock mask.
        if (iMallData.storeTypeStr == (byte)EMallType.Society && MallUtil.IsGuildLevelReach(iMallData) == false)
        {
            m_SocietyMaskObj.SetActive(true);
            m_SocietyLevelLabel.text = string.Format(Text.Get(516018), iMallData.buyLimitLevel.ToString());
        }
    }

    public void UpdateAction()
    {
        UpdateTag();
        UpdateRemainLabel();
    }

    private void UpdateTag()
    {
        MallUtil.SetTagSprite(m_TagSprite, m_MallData, m_SecretItemIndex);
    }

    private void UpdateRemainLabel()
    {
        if (m_MallData.limitedType != 0)
        {
            m_ItemRemainNumLabel.text = string.Format(Text.Get(610016), MallUtil.ItemRemainStr(m_MallData));
            m_ItemRemainNumLabel.SetActive(true);
        }
        else
        {
            m_ItemRemainNumLabel.SetActive(false);
        }
    }

    void UpdateCountTime()
    {        
        // showCount 1 turns on the countdown to endDate. Once past endDate it shows zero and stops
        // ticking.
        if (m_MallData.showCount == 1)
        {
            string _CountStr = string.Empty;

            if (Singleton<Role>.Inst.serverDateTime > m_MallData.endDate)
            {
                m_IsCountDown = false;
                _CountStr = string.Format(Text.Get(612017), 0 + string.Empty, 0 + string.Empty);
            }
            else
            {
                TimeSpan _Cha = m_MallData.endDate - Singleton<Role>.Inst.serverDateTime;
                _CountStr = GetCountString(_Cha);
            }

            m_ItemCountTime.text = _CountStr;
            m_ItemCountTime.SetActive(true);
        }
        else
        {
            m_IsCountDown = false;
            m_ItemCountTime.SetActive(false);
        }
    }

    private string GetCountString(TimeSpan iTimeSpan)
    {
        string _CountStr = string.Empty;
        int _NewMinute;
        // The hour total is truncated toward zero, so a negative time shows 0 hours; the minute
        // shown is then forced to 1.
        if (iTimeSpan.TotalHours < 0 && iTimeSpan.Minutes < 0)
        {
            _NewMinute = 1;
        }
        else
        {
            _NewMinute = iTimeSpan.Minutes;
        }

        // TotalHours keeps whole days. For example, 1 day 3h 20m shows 27 and 20.
        _CountStr = string.Format(Text.Get(612017), ((int)iTimeSpan.TotalHours).ToString(), _NewMinute.ToString());
        return _CountStr;
    }
}
