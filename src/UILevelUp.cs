/*
 * Shows a level-up popup that steps through levels one at a time, from the origin level to the
 * final level passed in. Each step reads the before and after rows from the level data table,
 * fills the comparison labels, plays a sound, and starts a coroutine that hides the close button
 * while particle effects play and that may open the sale UI. Confirm clicks advance the steps
 * until m_IsLevelUpEnd, then close the popup and run the optional callback. The static
 * ShortPauseForLevelUp merges level-up notices that arrive close together into one popup.
 */
#region

using System;
using System.Collections;
using UnityEngine;

#endregion

/// <summary>
/// ui level up
/// </summary>
public class UILevelUp : UIController
{
    /// <summary>
    /// Sound ID played once per level step.
    /// </summary>
    private const ushort c_LevelUpSound = 8037;

    /// <summary>
    /// Optional callback from the third open parameter, run after the popup closes at the last
    /// step.
    /// </summary>
    private EndCallBack m_CallBack;


    public UILabel m_Label_PlayerLevel_1;
    public UILabel m_Label_HeroLevelMax_1;
    public UILabel m_Label_FlagMax_1;
    public UILabel m_Label_EnergyMax_1;
    public UILabel m_Label_FriendMax_1;
    public UILabel m_Label_PlayerLevel_2;
    public UILabel m_Label_HeroLevelMax_2;
    public UILabel m_Label_FlagMax_2;
    public UILabel m_Label_EnergyMax_2;
    public UILabel m_Label_FriendMax_2;
    public UISprite m_Sprite_PlayerLevel;
    public UISprite m_Sprite_HeroLevelMax;
    public UISprite m_Sprite_FlagMax;
    public UISprite m_Sprite_EnergyMax;
    public UISprite m_Sprite_FriendMax;
    public UILabel m_Label_NewFunction;
    public ParticleSystem m_Transform_Title;
    public ParticleSystem m_Transform_Car;
    public BoxCollider m_Button_UICloseButton;
    public Transform m_Object_NewFunction;

    /// <summary>
    /// actual level data that will be displayed
    /// </summary>
    public LVData m_LVData_Before;

    /// <summary>
    /// Level table row for the level reached by the current step.
    /// </summary>
    public LVData m_LVData_After;

    /// <summary>
    /// player's level before this UI open
    /// </summary>
    public ushort m_OriginLevel;

    /// <summary>
    /// the level that player should be at
    /// usually this value would be equal m_OriginLevel + 1
    /// but in some case the m_OriginLevel might increase more than 1 lv, for example gain exp from daily cleared etc...
    /// </summary>
    public ushort m_FinalLevel;

    /// <summary>
    /// Level the next step starts from; each SetLevelUpInfomation call advances it by one.
    /// </summary>
    public ushort m_CurrentLevel;
    /// <summary>
    /// Set once m_CurrentLevel equals m_FinalLevel; the next confirm click then closes the popup.
    /// </summary>
    public bool m_IsLevelUpEnd;

    /// <summary>
    /// Nonzero while a ShortPauseForLevelUp delay is pending, holding the origin level of the first
    /// notice.
    /// </summary>
    public static ushort m_OriginLevelFromProtocol;

    protected override void OnOpenUI(bool callByPrevius, object[] paramList)
    {
        base.OnOpenUI(callByPrevius, paramList);
        gameObject.transform.localPosition = new Vector3(0, 0, -300);
        // Missing parameters default to 0; the values must be boxed ushorts, because unboxing a
        // boxed int as ushort throws InvalidCastException.
        m_OriginLevel = paramList.Length >= 1 ? (ushort) paramList[0] : (ushort) 0;
        m_FinalLevel = paramList.Length >= 2 ? (ushort) paramList[1] : (ushort) 0;

        if (m_OriginLevel >= m_FinalLevel)
        {
            D.Warn("Level up warn: origin level >= final level");
            UIs.CloseUI<UILevelUp>();
        }

        // Clamps to the table row count, e.g. a final level of 62 with 60 rows becomes 60; levels
        // are expected to be keyed from 1 up to that count.
        if (m_FinalLevel > Singleton<Data>.Inst.lvData.Count)
        {
            D.Warn("Exceed Max LV Warn: the final level exceed total level in data form. break down final level to max level in data");
            m_FinalLevel = (ushort) Singleton<Data>.Inst.lvData.Count;
        }

        m_CurrentLevel = m_OriginLevel;

        SetLevelUpInfomation(m_CurrentLevel);
        // After the first step is shown, m_OriginLevel is replaced by the role's actual level,
        // which IsLevelChange compares against.
        ResetOriginLevel();

        m_CallBack = paramList.Length >= 3 ? (EndCallBack) paramList[2] : null;
    }

    public void OnClickConfirmButton()
    {
        if (m_IsLevelUpEnd)
        {
            UIs.CloseUI<UILevelUp>();

            if (m_CallBack != null)
            {
                m_CallBack();
            }
        }
        else
        {
            // Before the end, each confirm click shows the next single-level step.
            SetLevelUpInfomation(m_CurrentLevel);
        }
    }

    /// <summary>
    /// 重設目前等級
    /// </summary>
    public void ResetOriginLevel()
    {
        m_OriginLevel = Singleton<Role>.Inst.roleData.level;
    }

    /// <summary>
    /// 確認主角等級是否有變動
    /// </summary>
    /// <returns></returns>
    public bool IsLevelChange()
    {
        if (m_OriginLevel != Singleton<Role>.Inst.roleData.level)
            return true;
        
        else
        return false;
    }

    /// <summary>
    /// set level up infomation
    /// </summary>
    /// <param name="iBeforeLevel"></param>
    public void SetLevelUpInfomation(ushort iBeforeLevel)
    {
        // At the final level it returns before advancing, so no sound or coroutine runs.
        if (iBeforeLevel == m_FinalLevel)
        {
            D.Warn("Level Up Warning:[{0}] is already the max level!", iBeforeLevel);
            return;
        }

        // Level 0 has no table row, so m_LVData_Before is left as it was.
        if (iBeforeLevel > 0)
        {
            Singleton<Data>.Inst.lvData.TryGetValue(iBeforeLevel, out m_LVData_Before);
        }

        if (iBeforeLevel + 1 <= m_FinalLevel)
        {
            Singleton<Data>.Inst.lvData.TryGetValue((ushort) (iBeforeLevel + 1), out m_LVData_After);
        }

        // The labels are filled only when both rows have a nonzero level, but the step still
        // advances either way.
        if (m_LVData_Before.m_Level != 0 && m_LVData_After.m_Level != 0)
        {
            SetDataIntoUI(m_Label_PlayerLevel_1, m_Label_PlayerLevel_2, m_Sprite_PlayerLevel,
                Text.Get(2160), m_LVData_Before.m_Level, m_LVData_After.m_Level);
            // The hero level cap row shows the player level values, with no prefix text.
            SetDataIntoUI(m_Label_HeroLevelMax_1, m_Label_HeroLevelMax_2, m_Sprite_HeroLevelMax,
                string.Empty, m_LVData_Before.m_Level, m_LVData_After.m_Level);
            SetDataIntoUI(m_Label_FlagMax_1, m_Label_FlagMax_2, m_Sprite_FlagMax,
                string.Empty, m_LVData_Before.m_PhysicalMAX, m_LVData_After.m_PhysicalMAX);
            SetDataIntoUI(m_Label_EnergyMax_1, m_Label_EnergyMax_2, m_Sprite_EnergyMax,
                string.Empty, m_LVData_Before.m_EnergyMAX, m_LVData_After.m_EnergyMAX);
            SetDataIntoUI(m_Label_FriendMax_1, m_Label_FriendMax_2, m_Sprite_FriendMax,
                string.Empty, m_LVData_Before.m_FriendsMAX, m_LVData_After.m_FriendsMAX);
            m_Label_NewFunction.text = m_LVData_After.m_NewFeatures == 0
                ? string.Empty
                : Text.Get(m_LVData_After.m_NewFeatures);
            m_Object_NewFunction.gameObject.SetActive(!(m_LVData_After.m_NewFeatures == 0));
            // A new feature is also posted to chat as prefix text 2273 followed by the feature's
            // text.
            if (m_LVData_After.m_NewFeatures != 0)
            {
                Singleton<Chat>.Inst.Chat_SystemMsg(string.Format("{0}{1}", Text.Get(2273), Text.Get(m_LVData_After.m_NewFeatures)));
            }
        }

        // Example: origin 5 and final 7. Opening shows 5→6 and current becomes 6; a click shows
        // 6→7, current becomes 7 and the end flag is set; the next click closes.
        m_CurrentLevel++;
        m_IsLevelUpEnd = m_CurrentLevel == m_FinalLevel;

        Audio.PlaySound(c_LevelUpSound);
        StartCoroutine(YouShallNotPass());
    }

    /// <summary>
    /// Keeps the close button hidden for at least 3.25 seconds, plus 0.5 seconds for each matching
    /// sale level.
    /// </summary>
    private IEnumerator YouShallNotPass()
    {
        m_Button_UICloseButton.gameObject.SetActive(false);
        yield return new WaitForSeconds(0.25f);

        m_Transform_Title.gameObject.SetActive(true);
        m_Transform_Title.Play();

        yield return new WaitForSeconds(1.5f);
        m_Transform_Car.gameObject.SetActive(true);
        m_Transform_Car.Play();

        yield return new WaitForSeconds(1.5f);
        m_Transform_Title.Stop();
        m_Transform_Title.gameObject.SetActive(false);
        m_Transform_Car.Stop();
        m_Transform_Car.gameObject.SetActive(false);

        // pop out the sales from here
        // after the UI level up is complete
        for (var i = 0; i < Consts.Sale_TriggerLv.Length; i++)
        {
            // m_CurrentLevel has already been advanced, so this compares against the level just
            // reached.
            if (m_CurrentLevel == Consts.Sale_TriggerLv[i])
            {
                yield return new WaitForSeconds(0.25f);
                UIs.OpenUI<UISale>();
                yield return new WaitForSeconds(0.25f);
            }
        }

        m_Button_UICloseButton.gameObject.SetActive(true);
    }

    /// <summary>
    /// set data into UI
    /// </summary>
    /// <param name="iLabel1"></param>
    /// <param name="iLabel2"></param>
    /// <param name="iSprite"></param>
    /// <param name="iFrontWord"></param>
    /// <param name="iValueBefore"></param>
    /// <param name="iValueAfter"></param>
    public void SetDataIntoUI(UILabel iLabel1, UILabel iLabel2, UISprite iSprite,
        string iFrontWord, ushort iValueBefore, ushort iValueAfter)
    {
        iLabel1.text = string.Format("{0}{1}", iFrontWord, iValueBefore);
        // The new value uses NGUI colour markup; it and the arrow sprite are hidden when the value
        // does not change.
        iLabel2.text = string.Format("[3bd835]{0}[-]", iValueAfter);
        iLabel2.gameObject.SetActive(!(iValueBefore == iValueAfter));
        iSprite.gameObject.SetActive(!(iValueBefore == iValueAfter));
    }

	/// <summary>
	/// 等級UP後 顯示
	/// </summary>
	/// <param name="iOriginLevel"></param>
	/// <returns></returns>
    public static IEnumerator ShortPauseForLevelUp(ushort iOriginLevel)
    {
        // Only the first notice starts the delay; notices that arrive while it is pending exit at
        // once, so a single popup covers the whole gain.
        if(m_OriginLevelFromProtocol == 0)
        {
            m_OriginLevelFromProtocol = iOriginLevel; 
        }
        else
        {
            yield break;
        }

        yield return new WaitForSeconds(0.5f);
        // The final level is read after the delay, so levels gained during the half second are
        // included.
        UIs.OpenUI<UILevelUp>(m_OriginLevelFromProtocol, Singleton<Role>.Inst.roleData.level);
        m_OriginLevelFromProtocol = 0; 
    }


    public delegate void EndCallBack();
}
