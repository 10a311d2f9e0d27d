/*
 * Holds the labels, sprites and hero frame of one history record bar.
 */
using UnityEngine;

public class MIndianaHistoryRecordBar : MonoBehaviour
{
    public UILabel m_LabelTime;
    public UILabel m_LabelMessageContent;
    public UISprite m_SpriteIcon;
    public UISprite m_SpritePlayerAvatarPos;
    public UIHeroFrame m_PLayerHeroFrame;
}
