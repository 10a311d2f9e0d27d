/*
 * Holds one player bar's references: name and power labels, friend notice, chance texts, play-once
 * and play-ten-times buttons, and arrays of avatar positions and hero frames.
 */
using UnityEngine;

public class MIndianaPlayerBar : MonoBehaviour
{
    // Display.
    public UILabel m_LabelPlayerName;
    public UILabel m_LabelPower;
    public UILabel m_LabelPowerValue;
    public UILabel m_LabelFriendNotice;
    public UILabel m_LabelFriendWordIcon;
    public UILabel m_LabelChanceString;

    // Follow.
    public UISprite m_SpriteChanceBG;

    // Button.
    public UILabel m_LabelPlayOnce;
    public UILabel m_LabelPlayTenTimes;
    public GameObject m_PlayOnceGO;
    public GameObject m_PlayTenTimesGO;

    // Other.
    public UISprite[] m_SpriteAvatarPos;
    public UIHeroFrame[] m_PLayerHeroFrameList;
}
