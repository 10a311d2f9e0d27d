/*
 * Renders one entry telling where an item can be obtained, either a stage or a mall. Stage IDs
 * strictly between 200 and 300 are special activities with their own icon, a centered name and no
 * chapter line. Other stages get an icon by hard level and a chapter line built from the area
 * number, with the name shifted aside. Mall entries use one fixed icon and a name chosen by mall
 * type.
 */
using UnityEngine;

public class UIMergeDetailItem : MonoBehaviour
{
    public UISprite m_IconSprite;
    public UILabel m_StageNameLabel;
    public UILabel m_StageChapterLabel;

    public DetailItemData m_DetailItemData;

    public void SetDetailInfo(DetailItemData iData)
    {
        string _MallTypeString = string.Empty;
        m_DetailItemData = iData;
        if (iData.m_IsFromMall == false)
        {
            // Only 201 to 299 count as special. An ID not in the switch keeps whatever sprite the
            // item already had, which matters when the item is reused.
            if (iData.m_StageData.m_ID > 200 && iData.m_StageData.m_ID < 300)
            {
                switch ((ESpecialStageID)iData.m_StageData.m_ID)
                {
                    case ESpecialStageID.BraveAndWise: m_IconSprite.spriteName = "ICON_122"; break;
                    case ESpecialStageID.FifteenGift: m_IconSprite.spriteName = "ICON_123"; break;
                    case ESpecialStageID.GameZone: m_IconSprite.spriteName = "ICON_114"; break;
                    case ESpecialStageID.SurpriseGift: m_IconSprite.spriteName = "ICON_122"; break;
                    case ESpecialStageID.DailyMission: m_IconSprite.spriteName = "ICON_114"; break;
                    case ESpecialStageID.VIPBag: m_IconSprite.spriteName = "ICON_122"; break;
                    case ESpecialStageID.LegendBag: m_IconSprite.spriteName = "ICON_123"; break;
                    case ESpecialStageID.FirstDeposit: m_IconSprite.spriteName = "ICON_122"; break;
                    case ESpecialStageID.EntertainCode: m_IconSprite.spriteName = "ICON_116"; break;
                    case ESpecialStageID.Achievement: m_IconSprite.spriteName = "ICON_122"; break;
                    case ESpecialStageID.SnatchScrap: m_IconSprite.spriteName = "ICON_098"; break;
                }

                // 調整位置
                m_StageNameLabel.transform.localPosition = Vector3.zero;
                m_StageChapterLabel.SetActive(false);
            }
            else
            {
                // Only levels 1 to 3 set an icon. The chapter text is format string 700096 filled
                // with the area number.
                switch (iData.m_StageData.m_HardLevel)
                {
                    case 1: m_IconSprite.spriteName = "ICON_089"; break;
                    case 2: m_IconSprite.spriteName = "ICON_090"; break;
                    case 3: m_IconSprite.spriteName = "ICON_091"; break;
                }
                m_StageChapterLabel.SetActive(true);
                m_StageChapterLabel.text = string.Format(Text.Get(700096), iData.m_StageData.m_Area.ToString());
                // 調整位置
                m_StageNameLabel.transform.localPosition = new Vector3(50, -15, 0);
            }
            // In both stage branches the name comes from the stage's text ID.
            m_StageNameLabel.text = Text.Get(iData.m_StageData.m_Name);
        }
        else                                        // 如果是從商城來的
        {
            m_IconSprite.spriteName = "ICON_097";
            // A mall type outside the three cases leaves the name empty.
            switch (iData.m_MallType)
            {
                case EMallType.Cash:
                    _MallTypeString = Text.Get(610002);
                    break;
                case EMallType.Gold:
                    _MallTypeString = Text.Get(610003);
                    break;
                case EMallType.Secret:
                    _MallTypeString = Text.Get(610004);
                    break;
            }
            m_StageNameLabel.text = _MallTypeString;

            // 調整位置
            m_StageNameLabel.transform.localPosition = Vector3.zero;
            m_StageChapterLabel.SetActive(false);
        }
    }
}
