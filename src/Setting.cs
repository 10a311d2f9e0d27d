/*
 * Keeps player options as one JSON string in PlayerPrefs under the key "SettingData" and pushes
 * changes out to audio, graphics quality, role shadows and role HUDs. Init calls Load once, which
 * deserializes the private SettingData, fills defaults or repairs the notification array, applies
 * audio and quality, then writes the result back. Afterwards each property setter edits the shared
 * settingData instance and calls Save, some only when the value differs, so changes are stored
 * immediately rather than batched.
 */
using IxdaRen.SwiftShadows;
using Newtonsoft.Json;
using UnityEngine;
using System;
using System.Collections.Generic;


public class Setting : Singleton<Setting>
{
    /// <summary>
    /// Load replaces this instance, so list references taken from it before Load are not the ones
    /// saved later.
    /// </summary>
    private SettingData settingData = new SettingData();

    #region 納入存檔的變數

    /// <summary>
    /// JsonConvert reads and writes these public fields by name, so a renamed field falls back to
    /// its constructor default on the next Load.
    /// </summary>
    private class SettingData
    {
        /// <summary>
        /// Defaults for fields missing from stored JSON; notification starts all false and hotKey
        /// empty, and Load's fallback overrides both when nothing was deserialized.
        /// </summary>
        public SettingData()
        {
            contract = false;
            accounts = new List<AccountData>();
            musicEnable = true;
            musicVolume = 0.5f;
            soundEnable = true;
            soundVolume = 0.5f;
            effectEnable = true;
            hotKeyEnable = false;
            AutoBattle = EBattle_Auto.None;

            hotKey = new List<byte>(3);

            quality = EQuality.Low;
            autoQuality = true;
            takeTeachFlag = false;
            movieFlag = false;
            worldChennelCheck = true;
            ShowRoleName = true;
            ShowGuildName = true;
            ShowTitleName = true;
            showCompareInfo = false;
            showParticle = true;
            notification = new bool[(byte)ENotifications.Max];
            showSubtitle = true;
            soundLanguage = ELanguage.Taiwanese;
            saveStageID = 0;
            selectDLType = EBundleDLType.Max;
        }

        public bool contract;                       // 是否同意隱私保護契約
        public List<AccountData> accounts;             // avoid null reference

        public bool musicEnable;
        public float musicVolume;
        public bool soundEnable;
        public float soundVolume;
        public bool effectEnable;

        public bool hotKeyEnable;                   // 是否有快捷鍵
        public EBattle_Auto AutoBattle;
        public List<byte> hotKey;
        public EQuality quality;
        public bool autoQuality;
        public bool takeTeachFlag;
        public bool movieFlag;
        public bool worldChennelCheck;
        public bool ShowRoleName;
        public bool ShowGuildName;
        public bool ShowTitleName;
        public bool showCompareInfo;
        public bool showParticle;
        public bool[] notification;
        public bool showSubtitle;
        public ELanguage soundLanguage;

        public UInt16 saveStageID;

        public EBundleDLType selectDLType;   // 記錄當前選中的啥顆星星 副本/國戰

    }

    #endregion

    /// <summary>
    /// Settings are read and applied as part of singleton initialization.
    /// </summary>
    protected override void Init()
    {
        base.Init();

        Singleton<Setting>.Inst.Load();
    }

    public void Load()
    {
        // An empty string is passed when the key is missing; any null result takes the default
        // branch below.
        settingData = JsonConvert.DeserializeObject<SettingData>(PlayerPrefs.GetString("SettingData", string.Empty));
        if (settingData == null)
        {
            // Fresh defaults plus the three starting hotkeys 12, 2 and 3, with every notification
            // switched on, unlike the constructor's all-false array.
            settingData = new SettingData();

            settingData.hotKey.Add(12);  // 塞三個hotkey進去
            settingData.hotKey.Add(2);
            settingData.hotKey.Add(3);

            settingData.musicEnable = true;
            settingData.musicVolume = 0.5f;
            settingData.soundEnable = true;
            settingData.soundVolume = 0.5f;
            for (byte i = 0; i < (byte)ENotifications.Max; ++i)
            {
                settingData.notification[i] = true;
            }

            settingData.soundLanguage = ELanguage.Taiwanese;
        }

        // 若數量不符，修正為新版Parameter
        if (settingData.notification.Length != (byte)ENotifications.Max)
        {
            // If a stored array has length 5 and Max is 7, it becomes a new array of 7, all true;
            // earlier per-notification choices are discarded rather than copied.
            settingData.notification = new bool[(byte)ENotifications.Max];
            for (int i = 0; i < settingData.notification.Length; i++)
                settingData.notification[i] = true;
        }

        // update volume
        Audio.SetMusic(settingData.musicVolume, settingData.musicEnable);
        Audio.SetSound(settingData.soundVolume, settingData.soundEnable);

        // auto quality
        if (settingData.autoQuality)
        {
            // With autoQuality set, forces High and clears the flag, and the Save below persists
            // that, so later loads take the else branch; QualitySettings is not touched on this
            // path.
            settingData.quality = EQuality.High;
            settingData.autoQuality = false;
        }
        else
        {
            // Goes through the quality property so its QualitySettings level and shadow toggles
            // apply; since the value equals the stored one, that setter returns before its own
            // Save and updates, which the lines below perform.
            quality = settingData.quality;
        }

        // save
        Save();

        // 將Quality同步至Stage與Effect內
        Singleton<Stage>.Inst.UpdateQuality(settingData.quality);
        Effect.UpdateQuality(settingData.quality);
    }

    /// <summary>
    /// Maps LOW to Low, MIDDLE to Medium, HIGH to High and anything else to Medium. It writes
    /// settingData directly instead of using the quality setter, so the QualitySettings level and
    /// role shadows stay as they are, while Stage and Effect are updated and the result saved even
    /// if unchanged.
    /// </summary>
    public void SetQualityByDeviceLevel()
    {
        // 依設備等級設定畫面等級
        DeviceInfo.Level deviceLevel = Singleton<DeviceInfo>.Inst.GetDeviecLevel();
        switch(deviceLevel)
        {
            case DeviceInfo.Level.LOW:
                settingData.quality = EQuality.Low;
                break;
            case DeviceInfo.Level.MIDDLE:
                settingData.quality = EQuality.Medium;
                break;
            case DeviceInfo.Level.HIGH:
                settingData.quality = EQuality.High;
                break;
            default:
                settingData.quality = EQuality.Medium;
                break;
        }

        Save();
        Singleton<Stage>.Inst.UpdateQuality(settingData.quality);
        Effect.UpdateQuality(settingData.quality);
    }

    /// <summary>
    /// Serializes the whole SettingData each time, so every setter rewrites all settings, not just
    /// the changed field.
    /// </summary>
    public void Save()
    {
        PlayerPrefs.SetString("SettingData", JsonConvert.SerializeObject(settingData));
    }

    public bool acceptedContract
    {
        get
        {
            return settingData.contract;
        }
        set
        {
            if (settingData.contract == value)
                return;

            settingData.contract = value;
            Save();
        }
    }

    /// <summary>
    /// Returns the live list, as hotKeys does; edits through either are persisted only when
    /// something later calls Save.
    /// </summary>
    public List<AccountData> accounts
    {
        get { return settingData.accounts; }
    }

    /// <summary>
    /// Records a login: reuses any stored entry for this account, classifies it, refreshes
    /// credentials and recent servers, and leaves it as the only stored account.
    /// </summary>
    public void SaveAccount(string account, string password)
    {
        D.Log(string.Format("Login Success ACC: {0}", account));
        // No break, so with duplicates the last matching entry is used.
        int index = -1;
        for (int i = 0; i < settingData.accounts.Count; i++ )
        {
            if (settingData.accounts[i].account == account)
            {
                index = i;
            }
        }

        // The existing entry is removed here and re-added at the end below, keeping its other
        // fields.
        AccountData data = ((index >= 0) ? settingData.accounts[index] : new AccountData());
        if (index >= 0)
            settingData.accounts.RemoveAt(index);

        // The first tag found in this order decides the kind, e.g. an account containing both
        // "@fb" and "@tw" is FB; an account with none of the tags is General.
        if (account.Contains("@ud"))
        {
            data.kind = EAccount.UD;
        }
        else if (account.Contains("@fb"))
        {
            data.kind = EAccount.FB;
        }
        else if (account.Contains("@tw"))
        {
            data.kind = EAccount.Twitter;
        }
        else if (account.Contains("@168"))
        {
            data.kind = EAccount.Invalid;
        }
        else
        {
            data.kind = EAccount.General;
        }


        data.account = account;
        data.password = password;
        // Moves the login server to the front and keeps two: [5,7] with login 9 becomes [9,5,7]
        // then [9,5]; with login 7 it becomes [7,5].
        data.serverList.Remove(Role.Inst.loginServerId);
        data.serverList.Insert(0, Role.Inst.loginServerId);
        if (data.serverList.Count > 2)
            data.serverList.RemoveAt(data.serverList.Count - 1);

        settingData.accounts.Add(data);
        // Dropping index 0 after appending leaves only the newest entry: [A] plus B gives [A,B],
        // then [B].
        if (settingData.accounts.Count > 1)
            settingData.accounts.RemoveAt(0);

        Save();
    }

    /// <summary>
    /// Scans from the end, removes one match and saves only then; an unknown account changes
    /// nothing.
    /// </summary>
    public void RemoveAccount(string account)
    {
        for (int i = settingData.accounts.Count - 1; i >= 0; i--)
        {
            if (settingData.accounts[i].account == account)
            {
                settingData.accounts.RemoveAt(i);
                Save();
                break;
            }
        }
    }

    /// <summary>
    /// The audio setters save and re-apply both volume and enable flag on every assignment, even an
    /// unchanged one.
    /// </summary>
    public bool musicEnable
    {
        get
        {
            return settingData.musicEnable;
        }
        set
        {
            settingData.musicEnable = value;
            Save();
            Audio.SetMusic(settingData.musicVolume, settingData.musicEnable);
        }
    }

    public float musicVolume
    {
        get
        {
            return settingData.musicVolume;
        }
        set
        {
            settingData.musicVolume = value;
            Save();
            Audio.SetMusic(settingData.musicVolume, settingData.musicEnable);
        }
    }

    public bool soundEnable
    {
        get
        {
            return settingData.soundEnable;
        }
        set
        {
            settingData.soundEnable = value;
            Save();
            Audio.SetSound(settingData.soundVolume, settingData.soundEnable);
        }
    }

    public float soundVolume
    {
        get
        {
            return settingData.soundVolume;
        }
        set
        {
            settingData.soundVolume = value;
            Save();
            Audio.SetSound(settingData.soundVolume, settingData.soundEnable);
        }
    }

    public bool effectEnable
    {
        get
        {
            return settingData.effectEnable;
        }
        set
        {
            settingData.effectEnable = value;
            Save();
        }
    }

    /// <summary>
    /// The getter reports true whatever was stored; the setter still records and saves the value.
    /// </summary>
    public bool hotKeyEnable
    {
        get
        {
            return true;
        }
        set
        {
            settingData.hotKeyEnable = value;
            UIMain ui = UIs.GetUI<UIMain>();
            Save();
        }
    }

    public EBattle_Auto AutoBattle
    {
        get
        {
            return settingData.AutoBattle;
        }
        set
        {
            settingData.AutoBattle = value;
            Save();
        }
    }

    /// <summary>
    /// The QualitySettings level and shadow toggles run on every assignment, even an unchanged one,
    /// which Load relies on; only a real change stores the value, updates Stage and Effect and
    /// saves.
    /// </summary>
    public EQuality quality
    {
        get
        {
            return settingData.quality;
        }
        set
        {
            // Low and Medium share level 6 and turn shadows on only for roles whose model renderer
            // is enabled; High uses level 8 and turns them off for all roles; other values skip
            // this block.
            if (value == EQuality.Low || value == EQuality.Medium)
            {
                QualitySettings.SetQualityLevel(6);
                foreach (RoleController roleController in Singleton<Stage>.Inst.roles.Values)
                {
                    if (roleController.m_ModelController.renderer.enabled)
                    {
                        roleController.m_ModelController.ShowShadow = true;
                    }
                }
            }
            else if (value == EQuality.High)
            {
                QualitySettings.SetQualityLevel(8);
                foreach (RoleController roleController in Singleton<Stage>.Inst.roles.Values)
                {
                    roleController.m_ModelController.ShowShadow = false;
                }
            }

            if (settingData.quality == value)
                return;

            settingData.quality = value;
            Singleton<Stage>.Inst.UpdateQuality(value);
            Effect.UpdateQuality(value);
            Save();
        }
    }

    public bool autoQuality
    {
        get
        {
            return settingData.autoQuality;
        }
        set
        {
            if (settingData.autoQuality == value)
                return;

            settingData.autoQuality = value;
            Save();
        }
    }

    public List<byte> hotKeys
    {
        get
        {
            return settingData.hotKey;
        }
    }

    public bool takeTeachFlag
    {
        get
        {
            return settingData.takeTeachFlag;
        }
        set
        {
            settingData.takeTeachFlag = value;
            Save();
        }
    }

    public bool movieFlag
    {
        get
        {
            return settingData.movieFlag;
        }
        set
        {
            settingData.movieFlag = value;
            Save();
        }
    }

    public bool worldChennelCheck
    {
        get
        {
            return settingData.worldChennelCheck;
        }
        set
        {
            settingData.worldChennelCheck = value;
            Save();
        }
    }

    /// <summary>
    /// On change, saves and calls SetRoleName(true) on each role that has a HUD controller; guild
    /// and title names below follow the same pattern.
    /// </summary>
    public bool ShowRoleName
    {
        get
        {
            return settingData.ShowRoleName;
        }
        set
        {
            if (settingData.ShowRoleName == value)
                return;

            settingData.ShowRoleName = value;
            Save();
            foreach (RoleController rc in Singleton<Stage>.Inst.roles.Values)
            {
                if(rc.hudController)
                    rc.hudController.SetRoleName(true);
            }
        }
    }

    public bool ShowGuildName
    {
        get
        {
            return settingData.ShowGuildName;
        }
        set
        {
            if (settingData.ShowGuildName == value)
                return;

            settingData.ShowGuildName = value;
            Save();
            foreach (RoleController rc in Singleton<Stage>.Inst.roles.Values)
            {
                if (rc.hudController)
                    rc.hudController.SetGuildName(true);
            }
        }
    }

    public bool ShowTitleName
    {
        get
        {
            return settingData.ShowTitleName;
        }
        set
        {
            if (settingData.ShowTitleName == value)
                return;

            settingData.ShowTitleName = value;
            Save();
            foreach (RoleController rc in Singleton<Stage>.Inst.roles.Values)
            {
                if (rc.hudController)
                    rc.hudController.SetTitleName(true);
            }
        }
    }

    public bool showCompareInfoEnable
    {
        get { return settingData.showCompareInfo; }
        set
        {
            if (settingData.showCompareInfo == value)
                return;

            settingData.showCompareInfo = value;
            Save();
        }
    }

    /// <summary>
    /// Values at or above Max read as false instead of indexing past the array.
    /// </summary>
    public bool GetNotification(ENotifications iNotifications)
    {
        if (iNotifications < ENotifications.Max) return settingData.notification[(byte)iNotifications];
        else return false;
    }
    /// <summary>
    /// Out-of-range values are ignored without saving; valid ones save even if unchanged.
    /// </summary>
    public void SetNotification(ENotifications iNotifications, bool iValue)
    {
        if (iNotifications < ENotifications.Max)
        {
            settingData.notification[(byte)iNotifications] = iValue;
            Save();
        }
    }

    public bool ShowSubtitle
    {
        get
        {
            return settingData.showSubtitle;
        }
        set
        {
            // This and the following setters save only when the value differs.
            if (settingData.showSubtitle != value)
            {
                settingData.showSubtitle = value;
                Save();
            }
        }
    }

    public ELanguage SoundLanguage
    {
        get
        {
            return settingData.soundLanguage;
        }
        set
        {
            if (settingData.soundLanguage != value)
            {
                settingData.soundLanguage = value;
                Save();
            }
        }
    }

    public UInt16 SaveStageID
    {
        get
        {
            return settingData.saveStageID;
        }
        set
        {
            if (settingData.saveStageID != value)
            {
                settingData.saveStageID = value;
                Save();
            }
        }
    }

    public EBundleDLType SelectDLType
    {
        get
        {
            return settingData.selectDLType;
        }
        set
        {
            if (settingData.selectDLType != value)
            {
                settingData.selectDLType = value;
                Save();
            }
        }
    }
}
