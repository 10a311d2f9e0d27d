/*
 * Holds the inspector-set widgets, red-dot object and tab identifiers for one top-level tab
 * button, with no behaviour of its own.
 */
using UnityEngine;

public class MFeats_Tab : MonoBehaviour {

    public GameObject m_Obj_Tab;      
    public GameObject m_Obj_Red;              
    public UILabel m_Label_Tab;     
    public UISprite m_Sprite_Tab;    
    public UIFeats.ETab m_Tab;         
    public UIFeats.EType m_Fashion_Tab = UIFeats.EType.Tab;
    public UIFeats.DataIndex m_FirstIndex;  
}
