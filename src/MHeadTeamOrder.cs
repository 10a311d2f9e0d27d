/*
 * Gives one small head icon its play-order label.
 */
using UnityEngine;

// UI小隊順序
public class MHeadTeamOrder : MonoBehaviour 
{
    public GameObject m_PlayOrderObj;
    public UILabel m_PlayOrderLab;

}
