/*
 * Keeps the client's social state in one singleton: mails grouped by kind and slot, friends with
 * assist cooldowns, the blacklist, friend invites and assistants. Opening a mail sends a request
 * for Package and ServerMail kinds. LocalMail content is read back from PlayerPrefs instead. When
 * server mail content arrives it is also written to PlayerPrefs, so it can later be shown again as
 * a LocalMail. The stored list is URL-escaped JSON, keyed per role and server, and holds at most
 * 50 entries. The red-dot queries at the end only look at the in-memory collections.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class Social : Singleton<Social>
{
    /// <summary>
    /// The outer key is the mail kind and the inner key is a slot byte. SetMail creates a kind's
    /// inner dictionary the first time that kind is set.
    /// </summary>
    public Dictionary<EMail, Dictionary<byte, MailSaveData>> mails = new Dictionary<EMail, Dictionary<byte, MailSaveData>>();
    /// <summary>
    /// Holds the mail most recently opened through SetMailContent. Reset sets it back to null.
    /// </summary>
    public MailConetent currentMailContent;

    public Dictionary<byte, FriendSaveData> friends = new Dictionary<byte, FriendSaveData>();
    /// <summary>
    /// Holds the absolute server time at which the friend in the same slot of friends can assist
    /// again.
    /// </summary>
    public Dictionary<byte, DateTime> friendsAssistCD = new Dictionary<byte, DateTime>();

    public List<FriendSaveData> blacks = new List<FriendSaveData>();

    public byte newInviteCount = 0;
    public List<FriendSaveData> invites = new List<FriendSaveData>();

    /// <summary>
    /// Read by GetRoleId, which returns 0 for a name that is not present.
    /// </summary>
    private Dictionary<string, uint> nameDictionary = new Dictionary<string, uint>();

    public byte friendIndex = 0;
    public byte assistantIndex = 0;
    public uint assistantRoleId = 0;

    public string assistantName = string.Empty;
    public List<FriendSaveData> assistants = new List<FriendSaveData>();
    public byte sendGiftCount = 0;

    public Social()
    {

    }

    /// <summary>
    /// Empties every collection and zeroes the counters and selections, for example before another
    /// role's data is loaded.
    /// </summary>
    public void Reset()
    {
        mails.Clear();
        currentMailContent = null;

        friends.Clear();
        friendsAssistCD.Clear();

        blacks.Clear();

        newInviteCount = 0;
        invites.Clear();

        nameDictionary.Clear();

        friendIndex = 0;
        assistantIndex = 0;
        assistantRoleId = 0;

        assistants.Clear();

        sendGiftCount = 0;
    }

    /// <summary>
    /// Clears only the current friend and assistant selection on the singleton instance. The friend
    /// and assistant lists stay as they are.
    /// </summary>
    public void ResetAssist()
    {
        Singleton<Social>.Inst.friendIndex = 0;
        Singleton<Social>.Inst.assistantIndex = 0;
        Singleton<Social>.Inst.assistantRoleId = 0;
    }

    #region 邮件

    /// <summary>
    /// Returns null when either the kind or the slot is missing, so callers need no key checks.
    /// </summary>
    public MailSaveData GetMail(EMail kind, byte index)
    {
        return mails.ContainsKey(kind) && mails[kind].ContainsKey(index) ? mails[kind][index] : null;
    }
    public void ResetMail(EMail kind)
    {
        if (mails.ContainsKey(kind))
            mails[kind].Clear();
    }
    /// <summary>
    /// A non-null mailSaveData is inserted or replaces the slot. A null one removes the slot, and
    /// does nothing if the slot is absent. The kind's dictionary is created even when the call only
    /// removes.
    /// </summary>
    public void SetMail(EMail kind, byte index, MailSaveData mailSaveData = null, bool updateRedDot = true)
    {
        if (!mails.ContainsKey(kind))
            mails.Add(kind, new Dictionary<byte, MailSaveData>());

        if (mailSaveData != null)
        {
            // Shortens the title on the passed object itself. For example, a 15-character title
            // becomes its first 11 characters plus "...", 14 characters in all.
            if (mailSaveData.title.Length > 11)
                mailSaveData.title = mailSaveData.title.Remove(11) + "...";

            if (!mails[kind].ContainsKey(index))
                mails[kind].Add(index, mailSaveData);
            else
                mails[kind][index] = mailSaveData;
        }
        else if (mails[kind].ContainsKey(index))
        {
            // Removing a LocalMail also deletes its stored copy, matched by mailId and sendTime,
            // so it does not come back on the next RecieveLocalMail.
            if (kind == EMail.LocalMail)
                SaveLocalMail(mails[kind][index], null);

            mails[kind].Remove(index);
        }

    }
    /// <summary>
    /// Quietly ignores an unknown kind or slot.
    /// </summary>
    public void SetMailState(EMail kind, byte index, byte stateFlag)
    {
        if (!mails.ContainsKey(kind))
            return;

        if (!mails[kind].ContainsKey(index))
            return;

        mails[kind][index].stateFlag = stateFlag;
    }
    /// <summary>
    /// Needs the slot to exist already. A ServerMail's content is also stored locally, and that
    /// call can renumber LocalMail slots.
    /// </summary>
    public void SetMailContent(EMail kind, byte index, string name, string content, RewardData rewards, ItemSaveData itemSaveData)
    {
        if (!mails.ContainsKey(kind))
            return;

        if (!mails[kind].ContainsKey(index))
            return;

        currentMailContent = new MailConetent(kind, index, mails[kind][index], name, content, rewards, itemSaveData);

        if (kind == EMail.ServerMail)
            SaveLocalMail(mails[kind][index], currentMailContent);
    }
    /// <summary>
    /// Package and ServerMail send the slot index and mailId to the server. LocalMail is resolved
    /// at once from PlayerPrefs and shown through SetMailContent. An unknown slot sends nothing.
    /// </summary>
    public void RecieveMail(EMail kind, byte index)
    {
        if (!mails.ContainsKey(kind))
            return;
        if (!mails[kind].ContainsKey(index))
            return;

        switch (kind)
        {
            case EMail.Package:
                {
                    Packet kUnit = new Packet();
                    kUnit.Add((byte)(index));
                    kUnit.Add(mails[kind][index].mailId);
                    ClientSocket.Send((byte)Command.MailMain, (byte)Command_Mail.PackageItemRecieve, kUnit);
                    break;
                }
            case EMail.ServerMail:
                {
                    Packet kUnit = new Packet();
                    kUnit.Add((byte)(index));
                    kUnit.Add(mails[kind][index].mailId);
                    ClientSocket.Send((byte)Command.MailMain, (byte)Command_Mail.ServerMailRead, kUnit);
                    break;
                }
            case EMail.LocalMail:
                {
                    MailConetent mailContent = GetLocalMail(mails[kind][index]);
                    if (mailContent != null)
                        SetMailContent(EMail.LocalMail, index, mailContent.name, mailContent.content, mailContent.reward, mailContent.itemSaveData);
                    break;
                }
        }
    }

    /// <summary>
    /// Numbers the stored mails 1, 2, 3… in stored order, oldest first, so slot 0 is never used.
    /// Each stored content object serves directly as the slot's MailSaveData.
    /// </summary>
    public void RecieveLocalMail()
    {
        List<MailConetent> mails = LoadLocalMail();
        if (mails != null)
        {
            byte index = 0;
            foreach (MailConetent mailContent in mails)
            {
                index++;
                SetMail(EMail.LocalMail, index, mailContent);
            }
        }
    }
    // 本地邮件存储
    private void SaveLocalMail(MailSaveData mailSaveData, MailConetent mailContent)
    {
        // With content: drops any stored entry with the same mailId and sendTime, then evicts the
        // oldest entries and their slots until fewer than 50 remain. It then gives mailSaveData a
        // LocalMail slot and appends the content. With 50 stored, one is evicted and the list
        // returns to 50. Without content: removes the first match. The list is written back only
        // if it changed.
        List<MailConetent> mails = LoadLocalMail();
        if (mails == null)
            mails = new List<MailConetent>();

        bool save = false;

        if (mailContent != null)
        {
            mails.RemoveAll(m => m.mailId == mailSaveData.mailId && m.sendTime == mailSaveData.sendTime);

            while (mails.Count >= 50)
            {
                SetMail(EMail.LocalMail, GetLocalMailIndex(mails[0]), null, false);
                mails.RemoveAt(0);
            }

            byte index = GetLocalMailIndex(mailSaveData);
            // GetLocalMailIndex returns 0 when it finds no slot, so no slot is set in that case.
            if (index != 0)
                SetMail(EMail.LocalMail, index, mailSaveData, false);
            mails.Add(mailContent);

            save = true;
        }
        else
        {
            for (int i = 0; i < mails.Count; i++)
            {
                if (mails[i].mailId == mailSaveData.mailId && mails[i].sendTime == mailSaveData.sendTime)
                {
                    mails.RemoveAt(i);

                    save = true;
                    break;
                }
            }
        }

        if (save)
            SaveLocalMail(mails);
    }
    /// <summary>
    /// Reads storage on every call and matches on both mailId and sendTime. Returns null when
    /// nothing matches or loading fails.
    /// </summary>
    private MailConetent GetLocalMail(MailSaveData mailSaveData)
    {
        List<MailConetent> mails = LoadLocalMail();
        if (mails != null)
        {
            for (int i = 0; i < mails.Count; i++)
            {
                if (mails[i].mailId == mailSaveData.mailId && mails[i].sendTime == mailSaveData.sendTime)
                    return mails[i];
            }
        }

        return null;
    }
    /// <summary>
    /// Deletes the stored list and empties the LocalMail slots. Other mail kinds are untouched.
    /// </summary>
    public void ClearLocalMail()
    {
        PlayerPrefs.DeleteKey(GetMailSaveName());

        if (mails.ContainsKey(EMail.LocalMail))
            mails[EMail.LocalMail].Clear();
    }
    /// <summary>
    /// Reuses the slot already holding a mail with the same mailId and sendTime. Otherwise it
    /// returns the lowest free slot from 1 up. It returns 1 when no LocalMail dictionary exists
    /// yet.
    /// </summary>
    private byte GetLocalMailIndex(MailSaveData mailSaveData)
    {
        if (!mails.ContainsKey(EMail.LocalMail))
            return 1;

        foreach (byte index in mails[EMail.LocalMail].Keys)
        {
            if (mails[EMail.LocalMail][index].mailId == mailSaveData.mailId && mails[EMail.LocalMail][index].sendTime == mailSaveData.sendTime)
                return index;
        }

        for (byte i = 1; i <= 255; i++)
        {
            if (!mails[EMail.LocalMail].ContainsKey(i))
                return i;
        }

        return 0;
    }
    /// <summary>
    /// Builds the key from the role id, the server group and the server id, so each character on
    /// each server has its own stored mail. For example, role 1001 in group 2 on server 5 gives
    /// "Mail_1001_2_5".
    /// </summary>
    private string GetMailSaveName()
    {
        return string.Format("{0}_{1}_{2}_{3}", "Mail", Singleton<Role>.Inst.roleId, Singleton<Role>.Inst.loginServerGroup, Singleton<Role>.Inst.loginServerId);
    }
    private void SaveLocalMail(List<MailConetent> mails)
    {
        string json = JsonConvert.SerializeObject(mails);
        // Escaping keeps the JSON as a plain URL-safe string in PlayerPrefs. LoadLocalMail
        // reverses it before deserializing.
        json = WWW.EscapeURL(json);
        PlayerPrefs.SetString(GetMailSaveName(), json);
    }
    /// <summary>
    /// May return null. All callers check for that. If unescaping or deserializing throws, the
    /// exception is logged and the key is deleted, so bad data is dropped instead of failing every
    /// later load.
    /// </summary>
    private List<MailConetent> LoadLocalMail()
    {
        try
        {
            string json = PlayerPrefs.GetString(GetMailSaveName(), string.Empty);
            json = WWW.UnEscapeURL(json);
            return JsonConvert.DeserializeObject<List<MailConetent>>(json);
        }
        catch (Exception e)
        {
            Debug.LogException(e);
            PlayerPrefs.DeleteKey(GetMailSaveName());
            return null;
        }
    }
    #endregion

    #region 好友
    /// <summary>
    /// Linear search over the friend slots. Returns 0 when no friend has that roleId.
    /// </summary>
    public byte GetFriendIndex(uint roleId)
    {
        foreach (byte index in friends.Keys)
        {
            if (friends[index].roleId == roleId)
                return index;
        }

        return 0;
    }
    public FriendSaveData GetFriend(byte index)
    {
        return friends.ContainsKey(index) ? friends[index] : null;
    }
    /// <summary>
    /// A slot with no recorded cooldown reports the current server time, meaning no wait is left.
    /// </summary>
    public DateTime GetFriendAssistCD(byte index)
    {
        return friendsAssistCD.ContainsKey(index) ? friendsAssistCD[index] : Singleton<Role>.Inst.serverDateTime;
    }
    /// <summary>
    /// Stores an absolute time. For example, assistCD 300 means five minutes after the current
    /// server time.
    /// </summary>
    public void SetFriendAssistCD(byte index, ushort assistCD)
    {
        if (!friendsAssistCD.ContainsKey(index))
            friendsAssistCD.Add(index, Singleton<Role>.Inst.serverDateTime.AddSeconds(assistCD));
        else
            friendsAssistCD[index] = Singleton<Role>.Inst.serverDateTime.AddSeconds(assistCD);
    }
    /// <summary>
    /// Adding or replacing a friend also restarts its cooldown. The default assistCD of 0 makes the
    /// friend available at once. Passing null removes only the friend entry.
    /// </summary>
    public void SetFriend(byte index, FriendSaveData friendSaveData = null, ushort assistCD = 0)
    {
        if (friendSaveData != null)
        {
            if (!friends.ContainsKey(index))
                friends.Add(index, friendSaveData);
            else
                friends[index] = friendSaveData;

            if (!friendsAssistCD.ContainsKey(index))
                friendsAssistCD.Add(index, Singleton<Role>.Inst.serverDateTime.AddSeconds(assistCD));
            else
                friendsAssistCD[index] = Singleton<Role>.Inst.serverDateTime.AddSeconds(assistCD);
        }
        else if (friends.ContainsKey(index))
            friends.Remove(index);
    }
    #endregion

    #region 黑名单
    /// <summary>
    /// Returns the list position, or -1 when the role is not blacklisted.
    /// </summary>
    public int GetBlackIndex(uint roleId)
    {
        for (byte i = 0; i < blacks.Count; i++)
        {
            if (blacks[i].roleId == roleId)
                return i;
        }

        return -1;
    }
    public FriendSaveData GetBlack(byte index)
    {
        return index >= 0 && index < blacks.Count ? blacks[index] : null;
    }

    /// <summary>
    /// An in-range index is replaced, and any other index appends. For example, index 9 with 3
    /// entries adds a fourth at position 3. A null value with an in-range index removes that entry
    /// and shifts the later ones down.
    /// </summary>
    public void SetBlack(byte index, FriendSaveData friendSaveData = null)
    {
        if (friendSaveData != null)
        {
            if (index >= 0 && index < blacks.Count)
                blacks[index] = friendSaveData;
            else
                blacks.Add(friendSaveData);
        }
        else if (index >= 0 && index < blacks.Count)
            blacks.RemoveAt(index);
    }
    #endregion

    #region 好友邀请
    /// <summary>
    /// Returns the position in invites, or -1 when there is none.
    /// </summary>
    public int GetInviteIndex(uint roleId)
    {
        for (byte i = 0; i < invites.Count; i++)
        {
            if (invites[i].roleId == roleId)
                return i;
        }

        return -1;
    }
    public FriendSaveData GetInvite(byte index)
    {
        return index >= 0 && index < invites.Count ? invites[index] : null;
    }
    /// <summary>
    /// Same rules as SetBlack: replace in range, otherwise append, and remove on null.
    /// </summary>
    public void SetInvite(byte index, FriendSaveData friendSaveData = null, bool updateRedDot = true)
    {
        if (friendSaveData != null)
        {
            if (index >= 0 && index < invites.Count)
            {
                invites[index] = friendSaveData;
            }
            else
            {
                invites.Add(friendSaveData);
            }
        }
        else if (index >= 0 && index < invites.Count)
            invites.RemoveAt(index);
    }
    #endregion

    #region 角色ID索引
    public uint GetRoleId(string roleName)
    {
        return nameDictionary.ContainsKey(roleName) ? nameDictionary[roleName] : 0;
    }
    public void SetRoleId(string roleName, uint roleId)
    {
    }
    #endregion

    #region 小助手
    /// <summary>
    /// Takes an int index and returns null when it is out of range.
    /// </summary>
    public FriendSaveData GetAssistant(int index)
    {
        return index >= 0 && index < assistants.Count ? assistants[index] : null;
    }
    #endregion

    #region 公用
    /// <summary>
    /// The friend data is passed as the last argument. The check box hands it back as param to
    /// InviteCheckCallback.
    /// </summary>
    public void InviteCheck(FriendSaveData friendSaveData)
    {
        UIs.OpenWaitUI<UICheckBox>(new object[] { "Add Friend", friendSaveData.name, 
            Text.Get(111), Text.Get(112), 
            string.Empty, new UICheckBox.CheckCallback(InviteCheckCallback), friendSaveData });
    }
    /// <summary>
    /// Closes the box before anything else, so Cancel also dismisses it. Only OK sends an invite,
    /// and a roleId of 0 sends nothing.
    /// </summary>
    public void InviteCheckCallback(UICheckBox.ECheckResult result, object param, bool extraCheck)
    {
        UIs.CloseUI<UICheckBox>();

        if (result != UICheckBox.ECheckResult.OK)
            return;

        FriendSaveData friendSaveData = (FriendSaveData)param;
        if (friendSaveData.roleId == 0)
            return;

        Packet kUnit = new Packet();
        kUnit.Add(friendSaveData.roleId);
        ClientSocket.Send((byte)Command.FriendMain, (byte)Command_Friend.SendFriendInvite, kUnit);
    }

    /// <summary>
    /// Any pending invite lights the friend red dot, whatever newInviteCount holds.
    /// </summary>
    public bool FriendHaveRedDot()
    {
        if (invites.Count > 0)
            return true;

        return false;
    }
    /// <summary>
    /// Any ServerMail or Package entry counts. LocalMail entries never light the red dot.
    /// </summary>
    public bool MailHaveRedDot()
    {
        if (mails.ContainsKey(EMail.ServerMail) && mails[EMail.ServerMail].Count > 0)
            return true;

        if (mails.ContainsKey(EMail.Package) && mails[EMail.Package].Count > 0)
            return true;

        return false;
    }
    /// <summary>
    /// Lights the shared social red dot when either the friend check or the mail check does.
    /// </summary>
    public bool SocialHaveRedDot()
    {
        if (FriendHaveRedDot())
            return true;

        if (MailHaveRedDot())
            return true;

        return false;
    }
    #endregion
}
