/*
 * Holds editor-assigned references to one sprite and two labels, and has no logic of its own.
 */
using UnityEngine;

/// <summary>
/// 登山場景 的秘笈設定
/// </summary>
public class MMysteryScrollCollect : MonoBehaviour
{
    #region - 外部連結 -

    public UISprite m_Sprite_Collect;

    public UILabel m_Label_Collect;

    public UILabel m_Label_Effect;

    #endregion
}
