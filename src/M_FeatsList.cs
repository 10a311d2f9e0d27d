/*
 * Two inspector-driven holders for the achievement screen, neither with any behaviour.
 * MFeats_ChildTab describes one sub-tab button. MFeats_List holds the widgets of one achievement
 * entry, with Reward_MAX reward slots.
 */
using UnityEngine;

public class MFeats_ChildTab : MonoBehaviour
{

    public GameObject m_Obj_ChildTab;   
    public GameObject m_Obj_Red;               
    public UILabel m_Label_ChildTab;   
    public UISprite m_Sprite_ChildTab;
    public byte m_byte_ChildTab = 0;      
    public UIFeats.EType m_Fashion_Tab = UIFeats.EType.ChildTab;
    public UIFeats.DataIndex m_FirstIndex; 
}

public class MFeats_List : MonoBehaviour {
    /// <summary>
    /// Sizes m_Obj_Reward, so each entry has room for three reward objects.
    /// </summary>
    const byte Reward_MAX = 3;

    public GameObject m_Obj;      
    public UILabel m_Label_Title;   
    public UISprite m_Sprite_Title;
    public UILabel m_Label_Achievement;   
    public UISprite m_Sprite_Achievement;

    public GameObject m_Obj_condition;
    public UILabel m_Label_condition;

    public UILabel m_UILabel_Text;

    public UIButton m_UIButton_Button;
    public UILabel m_UILabel_Button;
    public UISprite m_UISprite_Button;

    public UISprite m_UISprite_Back;

    public GameObject[] m_Obj_Reward = new GameObject[Reward_MAX];
}
