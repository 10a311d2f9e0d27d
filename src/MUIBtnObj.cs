/*
 * Shows whether a tab or top button is selected: a selected button is disabled, and a top button
 * also shrinks to 0.9 scale and changes its label color.
 */
using UnityEngine;

public class MUIBtnObj : MonoBehaviour {

   public enum EBtnType
   {
        Tab,
        Top,
   }

    [SerializeField]
    private EBtnType m_Type;
    [SerializeField]
    private UIButton m_Btn;
    [SerializeField]
    private UISprite m_Sprite;
    public UILabel m_Label;

    public void SetSelect(bool iIsSelect)
    {
        // Inactive buttons are left untouched, so hidden top-button slots keep their state.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (m_Type == EBtnType.Tab)
        {
            m_Btn.isEnabled = !iIsSelect;
        }
        else if(m_Type == EBtnType.Top)
        {
            m_Btn.isEnabled = !iIsSelect;
            m_Sprite.LocalScale(iIsSelect ? Vector3.one * 0.9f : Vector3.one);
            m_Label.color = iIsSelect ? Color.white : Consts.Unity_Color_Brown;
            m_Label.LocalScale(iIsSelect ? Vector3.one * 0.9f : Vector3.one);
        }
    }
}
