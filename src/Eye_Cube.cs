using UnityEngine;

/// <summary>
/// Grid cell with an icon; m_X and m_Y hold its position as given by the caller.
/// </summary>
public class Eye_Cube : MonoBehaviour
{
    [SerializeField]
    public UISprite m_IconSprite;
    [SerializeField]
    GameObject m_BGGride;

    public byte m_X;
    public byte m_Y;

    bool m_Show_HIDE;
    public bool Show
    {
        get
        {
            return m_Show_HIDE;
        }
        set
        {
            // Only a real change touches the objects, so setting the same value again costs
            // nothing.
            if (value == m_Show_HIDE)
                return;
            m_Show_HIDE = value;

            m_BGGride.SetActive(value);
            m_IconSprite.gameObject.SetActive(value);
        }
    }

    public void SetIcon(ushort i_IconID, byte i_Y, byte i_X)
    {
        m_X = i_X;
        m_Y = i_Y;
        SetIcon(i_IconID);
    }

    public void SetIcon(ushort i_IconID)
    {
        // An icon id of 0 means an empty cell, which hides the background and the icon; the sprite
        // name is still set.
        if (i_IconID == 0)
            Show = false;
        else
            Show = true;
        m_IconSprite.spriteName = i_IconID.ToString();
    }

}
