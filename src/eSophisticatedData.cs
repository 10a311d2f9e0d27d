/*
 * Inspector holder for one number label and five-slot effect labels.
 */
using UnityEngine;

public class eSophisticatedData : UnityEngine.MonoBehaviour {

    public UILabel m_Number;
    public UILabel[] m_Effect = new UILabel[ 5 ];
};
