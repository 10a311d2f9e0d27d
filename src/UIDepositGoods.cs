/*
 * Fills one deposit list cell from an IAGoldData entry and stores its ID for the click handler.
 * SetItemInfo builds the price from a currency prefix plus the amount. It then picks the info
 * text, the banner and the one-time marker from prePaidKind and from whether the offer's flag is
 * set in m_DepositBuyFlag. SetMycardItemInfo shows a reduced layout with no price, banner or
 * marker.
 */
using System;
using UnityEngine;

public class UIDepositGoods : MonoBehaviour
{
    public UILabel m_InfoLabel;
    public UILabel m_TitleLabel;
    public UILabel m_PriceLabel;
    public UISprite m_IconSprite;
    public UISprite m_BannerSprite;
    public GameObject m_BuyOneTimeObj;
    /// <summary>
    /// Key into iaGoldData, read by UIDeposit.OnItemClicked.
    /// </summary>
    public byte m_DepositID;
    public UISprite m_LeafIcon;

    public void SetItemInfo(IAGoldData iData)
    {
        m_DepositID = iData.Id;
        m_TitleLabel.text = Text.Get(iData.titleID);
        m_PriceLabel.SetActive(true);
        m_LeafIcon.SetActive(false);
        // The currency code is a prefix to the price, so currency 1 with price 30 shows "NTD30".
        // Currency 4 empties the text, shows the leaf icon and leaves only the number.
        if (iData.currency == 1)
        {
            m_PriceLabel.text = "NTD";
        }
        else if (iData.currency == 2)
        {
            m_PriceLabel.text = "USD";
        }
        else if (iData.currency == 3)
        {
            m_PriceLabel.text = "HKD";
        }
        else if (iData.currency == 4)
        {
            m_PriceLabel.text = string.Empty;
            m_LeafIcon.SetActive(true);
        }
        m_IconSprite.spriteName = iData.icon.ToString();
        m_PriceLabel.text += iData.price.ToString();
        // A kind 0 offer shows its banner and the one-time marker until its flag is set, then
        // shows the after-purchase text without them.
        if (iData.prePaidKind == 0)
        {
            if (!Function.GetFlag(Singleton<Role>.Inst.m_DepositBuyFlag, (iData.buyFlag + 1)))
            {
                m_InfoLabel.text = Text.Get(iData.beforeBuyContentID);
                SetBanner(iData.feedbackPic);
                m_BuyOneTimeObj.SetActive(true);
            }
            else
            {
                m_InfoLabel.text = Text.Get(iData.afterBuyContentID);
                m_BannerSprite.SetActive(false);
                m_BuyOneTimeObj.SetActive(false);
            }
        }else if(iData.prePaidKind == 4)
        {
            m_InfoLabel.text = Text.Get(iData.beforeBuyContentID);
            SetBanner(iData.feedbackPic);
            m_BuyOneTimeObj.SetActive(false);
            m_PriceLabel.SetActive(false);
        }
        else
        {
            if (Function.GetFlag(Singleton<Role>.Inst.m_DepositBuyFlag, (iData.buyFlag + 1)))
            {

                if (iData.prePaidKind == 1)
                {
                    // For an owned month card, less than one whole day left shows a fixed text.
                    // Otherwise the day count goes into the text, red when under
                    // BUY_MONTHCARD_DAY: 2 days is red and 5 days is plain.
                    TimeSpan date = Singleton<Role>.Inst.m_MonthDueDate - Singleton<Role>.Inst.serverDateTime;
                    if (date.Days < 1)
                    {
                        m_InfoLabel.text = Text.Get(640101);
                    }
                    else
                    {
                        string Days = date.Days.ToString();
                        if (date.Days < UIDeposit.BUY_MONTHCARD_DAY)
                        {
                            Days = "[FF5555]" + Days + "[-]";
                        }
                        m_InfoLabel.text = string.Format(Text.Get(iData.afterBuyContentID), Days);
                    }
                }
                else
                {
                    m_InfoLabel.text = Text.Get(iData.afterBuyContentID);
                }
                m_BuyOneTimeObj.SetActive(false);
            }
            else
            {
                m_InfoLabel.text = Text.Get(iData.beforeBuyContentID);
                m_BuyOneTimeObj.SetActive(true);
            }
            SetBanner(iData.feedbackPic);
        }
    }

    public void SetMycardItemInfo(IAGoldData iData)
    {
        m_DepositID = iData.Id;
        m_PriceLabel.SetActive(false);
        m_BuyOneTimeObj.SetActive(false);
        m_BannerSprite.SetActive(false);
        m_TitleLabel.text = Text.Get(iData.titleID);
        m_IconSprite.spriteName = iData.icon.ToString();
        m_InfoLabel.text = Text.Get(iData.afterBuyContentID);
    }

    /// <summary>
    /// Type 0 hides the banner and types 1 to 3 choose a sprite. Any other value keeps the banner
    /// visible with its current sprite.
    /// </summary>
    private void SetBanner(ushort iType)
    {
        m_BannerSprite.SetActive(true);
        switch (iType)
        {
            case 0:
                m_BannerSprite.SetActive(false);
                break;
            case 1:
                m_BannerSprite.spriteName = "ICON_064A";
                break;
            case 2:
                m_BannerSprite.spriteName = "ICON_061A";
                break;
            case 3:
                m_BannerSprite.spriteName = "ICON_059A";
                break;
        }
    }
}
