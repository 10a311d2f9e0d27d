/*
 * Sets up one title row. It hides the cube, item frame and condition label, then shows either a
 * number label or an MSteel cube depending on the activity type. It then sets the background
 * sprite and title text, and colours both by whether the title has been obtained.
 */
using UnityEngine;

public class MTitleManager : MonoBehaviour
{
    #region UNKNOW

    public UIItemFrame m_ItemFrame;

    public UILabel m_LebelTitle;

    public UILabel m_LabelCondition;

    public UISprite m_TitleBG;

    public MSteel m_Cube;

    #endregion UNKNOW

    #region INIT

    public void Init(EActivityType iType, AchievementData2 iData, bool iIsGetTitle)
    {
        // All three are hidden first, so only the widget the type picks is shown. The item frame
        // stays hidden in every case.
        m_Cube.gameObject.SetActive(false);
        m_ItemFrame.gameObject.SetActive(false);
        m_LabelCondition.gameObject.SetActive(false);

        switch (iType)
        {
            case EActivityType.PinJiu:

                m_LabelCondition.gameObject.SetActive(true);
                // The first condition parameter is cast to int before display.
                m_LabelCondition.text = ((int)iData.ConditionParamete[0]).ToString();

                break;

            case EActivityType.Steel:

                m_Cube.gameObject.SetActive(true);
                m_Cube.SetNum((byte)iData.ConditionParamete[0]);

                break;

            default:
                m_LabelCondition.gameObject.SetActive(true);
                m_LabelCondition.text = ((int)iData.ConditionParamete[0]).ToString();
                break;
        }


        m_TitleBG.spriteName = iData.PicStr;
        m_LebelTitle.text = Text.Get(iData.PicId);

        // The gradient is applied only while the label is active, which skips Steel rows.
        if (m_LabelCondition.gameObject.activeSelf)
        {
            m_LabelCondition.gradientTop = UIScores_Activities.LabelColor[0];
            m_LabelCondition.gradientBottom = UIScores_Activities.LabelColor[1];
            m_LabelCondition.effectColor = UIScores_Activities.LabelColor[2];
        }

        // An obtained title gets full alpha and the data's colour. Otherwise the background alpha
        // is 150 and the text is black.
        if (iIsGetTitle)
        {
            m_LebelTitle.color = iData.GetColor();
            m_TitleBG.color = new Color32(255, 255, 255, 255);
            m_LebelTitle.effectColor = Consts.Achievement[0];
        }
        else
        {
            m_TitleBG.color = new Color32(255, 255, 255, 150);
            m_LebelTitle.color = Consts.Unity_Color_Black;
            m_LebelTitle.effectColor = UIScores_Activities.EffectColor;
        }

    }

    #endregion INIT
}
