/*
 * Holds the two labels of one pooled floating message, which UIBattleMessage fills and fades.
 */
using UnityEngine;

public class MBattleMessageComponent : MonoBehaviour
{
    // Global.
    public UILabel m_LabelTopMessage;
    public UILabel m_LabelBotMessage;
}
