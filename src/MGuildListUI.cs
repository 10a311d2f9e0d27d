/*
 * Shows every guild on the server in a pooled scroll list, sorted by level, prestige and creation
 * time, and handles applying to a guild, one-key apply and guild creation. UpdateUI rebuilds the
 * sorted list of keys from Society.m_ServerGuilds. OnSetData fills each visible row and stores the
 * guild index on it, which OnClick_Apply later reads. Creating a guild takes two steps:
 * OnClick_CreatGuild checks eligibility and opens the input frame, then OnClick_OK validates the
 * name and info and sends the request.
 */
using UnityEngine;
using System.Collections.Generic;

public class MGuildListUI : MonoBehaviour
{
    public UIScrollViewEx m_GuildLoop;
    public GameObject m_GuildTable;
    public UISprite m_SpriteTable;
    public int MAX_TABLE_H;

    public GameObject m_FrameObj;
    public UIInput m_InputName;
    public UIInput m_InputInfo;

    /// <summary>
    /// Keys of Society.m_ServerGuilds in display order, rebuilt by UpdateUI.
    /// </summary>
    public List<ushort> m_GuildIndexList = new List<ushort>();
    public List<MGuildData> m_Guild_List = new List<MGuildData>();
    public void InitLoop()
    {
        MAX_TABLE_H = m_SpriteTable.height + 5;
        m_GuildLoop.Init<MGuildData>(1, 7, new Vector2(0, MAX_TABLE_H),
            m_GuildTable.transform.localPosition, m_GuildIndexList.Count,
            m_GuildTable.transform, OnSetData, ref  m_Guild_List, UIScrollViewEx.eScrollType.Forward);
    }

    public void OnSetData(int iIndex, int iAyID)
    {
        MGuildData guild = m_GuildLoop.GetObject(iAyID).GetComponent<MGuildData>();
        // Lazy initialisation of pooled rows, keyed on m_LabGuildName being unset.
        if (guild.m_LabGuildName == null)
            guild.InitServerGuild();

        if (iIndex < m_GuildIndexList.Count)
        {
            ServerGuildData data = Singleton<Society>.Inst.GetServerGuildData(m_GuildIndexList[iIndex]);

            guild.SetGuildData(data);
            // The row keeps its server guild key so that OnClick_Apply can send it back.
            guild.m_GuildIndex = m_GuildIndexList[iIndex];
            guild.m_RankNum = iIndex + 1;
            guild.gameObject.SetActive(true);
        }
        else
        {
            guild.gameObject.SetActive(false);
        }
    }

    public void UpdateUI()
    {
        m_GuildIndexList.Clear();
        // Every key currently in m_ServerGuilds is collected before sorting, so the list always
        // mirrors that dictionary.
        foreach (ushort i in Singleton<Society>.Inst.m_ServerGuilds.Keys)
        {
            m_GuildIndexList.Add(i);
        }
        m_GuildIndexList.Sort(SortByGuild);
        m_GuildLoop.RsInit(m_GuildIndexList.Count);
    }


    /// <summary>
    /// Higher level comes first, then higher prestige, then the earlier CreatTime. For example, two
    /// level-5 guilds with prestige 300 and 200 order the 300 one first. If either lookup returns
    /// null, the pair counts as equal.
    /// </summary>
    int SortByGuild(ushort iIndexa, ushort iIndexb)
    {
        ServerGuildData a = Singleton<Society>.Inst.GetServerGuildData(iIndexa);
        ServerGuildData b = Singleton<Society>.Inst.GetServerGuildData(iIndexb);
        if (a == null || b == null)
            return 0;

        if (a.GuildLv > b.GuildLv)
            return -1;
        else if (a.GuildLv < b.GuildLv)
            return 1;

        if (a.Prestige > b.Prestige)
            return -1;
        else if (a.Prestige < b.Prestige)
            return 1;

        if (a.CreatTime < b.CreatTime)
            return -1;
        else if (a.CreatTime > b.CreatTime)
            return 1;

        return 0;
    }

    public void OnClick_CreatGuild()
    {
        // Checks run in order: no current guild, role level at least CREAT_LIMIT_LV, then
        // affordability of 500 Cash via CheckPrice. Only when all three pass is the creation frame
        // opened.
        if (Singleton<Society>.Inst.m_IsHaveGuild)
        {
            UIs.AddCenterMessage(Text.Get(510183), false);
            return;
        }

        if (Singleton<Role>.Inst.roleData.level < Singleton<Society>.Inst.CREAT_LIMIT_LV)
        {
            UIs.AddCenterMessage(string.Format(Text.Get(2073), Singleton<Society>.Inst.CREAT_LIMIT_LV), false);
            return;
        }

        if (!Singleton<Role>.Inst.CheckPrice(ECurrency.Cash, 500, true, null))
            return;

        m_FrameObj.SetActive(true);
    }

    void CallBack_CheckPrice_Cash(UICheckBox.ECheckResult iResult, object iParam, bool iExtraCheck)
    {
        switch (iResult)
        {
            case UICheckBox.ECheckResult.eCancel:
                break;
            case UICheckBox.ECheckResult.eContinue:
                UIs.AddUIStack(typeof(UISociety));
                Singleton<Society>.Inst.m_IsOpenBuyCash = true;
                UIs.OpenUI<UIDeposit>();
                break;
        }

        if (iParam != null)
        {
            ((CloseCallback)iParam)();
        }

        UIs.CloseUI<UICheckBox>();
    }

    public void OnClick_OneKeyApply()
    {
        if (Singleton<Society>.Inst.m_IsHaveGuild)
        {
            UIs.AddCenterMessage(Text.Get(510185), false);
            return;
        }
        ClientSocket.Send((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.REQUEST_ONE_KEY_APPLY_GUILD, false, true);
    }

    public void OnClick_OK()
    {
        if (string.IsNullOrEmpty(m_InputName.value))
        {
            UIs.AddCenterMessage(Text.Get(510015), false);
            return;
        }
        // The raw string length must be 6 or less. After that, the pattern check allows only CJK
        // ideographs in U+4E00 to U+9FA5, ASCII letters, digits and underscore, and passes 1 and
        // 12 to TextChecker.Check.
        if (m_InputName.value.Length > 6)
        {
            UIs.AddCenterMessage(Text.Get(510022), false);
            return;
        }
        if (!TextChecker.Check(m_InputName.value, "^[\\u4E00-\\u9FA5a-zA-Z0-9_]*$"
            , 1, 12))
        {
            UIs.AddCenterMessage(Text.Get(510122), false);
            return;
        }
        // A name is rejected when IsIllegalName returns false, and the same message is shown as
        // for a pattern failure.
        if (!Text.IsIllegalName(m_InputName.value))
        {
            UIs.AddCenterMessage(Text.Get(510122), false);
            return;
        }

        // The info text may be empty, but it may not exceed 20 by TextChecker.GetLength.
        if (TextChecker.GetLength(m_InputInfo.value) > 20)
        {
            UIs.AddCenterMessage(Text.Get(510023), false);
            return;
        }

        Packet p = new Packet();
        // The payload order is the name and then the info.
        p.Add(m_InputName.value);
        p.Add(m_InputInfo.value);
        ClientSocket.Send((byte)PACKET_TYPE.GUILD_REQUEST, (byte)PACKET_GUILD_TYPE.CREAT_GUILD_REQUEST, p, true, true);
    }

    public void ClearInput()
    {
        m_InputName.value = string.Empty;
        m_InputInfo.value = string.Empty;
        // Both inputs are cleared and the creation frame is hidden.
        m_FrameObj.SetActive(false);
    }

    public void OnClick_Cancel()
    {
        ClearInput();
    }



    public void OnClick_Apply(GameObject iObj)
    {
        MGuildData g = iObj.GetComponent<MGuildData>();
        // Sends the guild key stored by OnSetData together with the row's guild ID.
        Singleton<Society>.Inst.SendApplyGuild(g.m_GuildIndex, g.m_GuildID);
    }

    #region 搜尋幫會
    public void OnClick_SearchGuild()
    {
        D.Log("OnClick_SearchGuild");

    }
    #endregion
}
