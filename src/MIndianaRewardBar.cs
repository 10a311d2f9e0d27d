/*
 * Holds one reward bar's labels, item position sprites and their item frames.
 */
using UnityEngine;

public class MIndianaRewardBar: MonoBehaviour
{
    public UILabel m_LabelNthTime;
    public UILabel m_LabelRewardMessage;
    public UISprite[] m_SpriteItemPos;
    public UIItemFrame[] m_RewardItemFrameList;
}
