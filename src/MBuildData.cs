/*
 * Fills one building card from server-sent building data. SetData copies the level, experience and
 * tab, and looks up the current and next level rows through the Society singleton. It then writes
 * the level, attribute and kind labels, the icon sprite and a watermark sized per build kind. It
 * also shows the lock overlay when the guild level is below the next level's LimitLv. Init does
 * nothing.
 */
using UnityEngine;

public class MBuildData : MonoBehaviour
{
    public GameObject m_Animation;

    public byte m_DataIndex;
    public bool m_IsLock;

    public ushort m_Id;
    public byte m_Tab;
    public byte m_KindNum;
    public byte m_Level;
    public uint m_Exp;
    public string m_AttribStr;
    public string m_KindStr;
    public string m_IconName;
    public string m_EffectStr;
    public ushort m_EffectValue;

    public UILabel m_LabAttributes;
    public UILabel m_LabKind;
    public UILabel m_LabLevel;

    public UISprite m_SpriteIcon;
    public UISprite m_SpriteWatermark;
    public GameObject m_LockObj;

    public GameObject m_TargetFrame;
    public BuildData m_CurBuildData;
    public BuildData m_NextLvBuildData;

    public ServerBuildData m_ServerBuildData;

    public void Init()
    {
    }

    /// <summary>
    /// Call this before reading any cached field. Every label, sprite and lock value is derived
    /// here from iData and the Society tables.
    /// </summary>
    public void SetData(ServerBuildData iData)
    {
        m_ServerBuildData = iData;
        m_KindNum = iData.m_KindNum;
        m_Level = iData.m_Level;
        m_Exp = iData.m_Exp;
        m_Tab = iData.m_Tab;

        m_CurBuildData = Singleton<Society>.Inst.GetBuildData(iData.m_eBuildKind, m_Level);
        // The next-level row only feeds the lock check below. At level 255 the byte cast wraps to
        // 0, so the level-0 row is requested.
        m_NextLvBuildData = Singleton<Society>.Inst.GetBuildData(iData.m_eBuildKind, (byte)(m_Level + 1));

        // The level is zero-padded to two digits: level 5 becomes "05" inside the text template.
        m_LabLevel.text = string.Format(Text.Get(517017), iData.m_Level.ToString("00"));
        m_AttribStr = Text.Get(m_CurBuildData.MainAttribStr);
        m_KindStr = Text.Get(m_CurBuildData.SecAttribStr);
        m_IconName = m_CurBuildData.BuildPicId.ToString();

        m_LabAttributes.text = Text.Get(m_CurBuildData.MainAttribStr);
        m_LabKind.text = Text.Get(m_CurBuildData.SecAttribStr);

        m_SpriteIcon.spriteName = m_CurBuildData.BuildPicId.ToString();
        m_SpriteWatermark.spriteName = Singleton<Society>.Inst.GetBuildBackPic(iData.m_eBuildKind);
        // GetPicFixSize is called once per axis, and its x and y are truncated to int pixel sizes.
        m_SpriteWatermark.width = (int)Singleton<Society>.Inst.GetPicFixSize(iData.m_eBuildKind).x;
        m_SpriteWatermark.height = (int)Singleton<Society>.Inst.GetPicFixSize(iData.m_eBuildKind).y;

        // Example: with a guild level of 3 and a next-level LimitLv of 4, the card is locked. At 4
        // or above it is unlocked.
        if (Singleton<Society>.Inst.GetGuildlvToNum() < m_NextLvBuildData.LimitLv)
        {
            m_IsLock = true;
            m_LockObj.SetActive(true);
        }
        else
        {
            m_IsLock = false;
            m_LockObj.SetActive(false);
        }
    }
}
