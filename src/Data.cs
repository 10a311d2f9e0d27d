using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Collections.Generic;
using Newtonsoft.Json;

public partial class Data : Singleton<Data>
{
    /// <summary>
    /// Text strings keyed by idx. EndLoadTextData fills it, keeping the first row for each idx and
    /// turning two-character backslash-n sequences into real newlines.
    /// </summary>
    public Dictionary<uint, string> textDictionary;
    public List<LoadingData> loadingData;
    /// <summary>
    /// Server entries keyed by Id, keeping the first row per Id. Built only after the ServerList
    /// JSON downloads and parses to a non-null array.
    /// </summary>
    public Dictionary<int, ServerData> serverData;
    public Dictionary<ushort, StageData> stageData;
    public Dictionary<ushort, Dictionary<ushort, StageLogicData>> stageLogicData;
    /// <summary>
    /// Three-level index: town index, then stage index, then difficulty, giving a stage id.
    /// EndLoadStage creates or clears it but adds no entries to it.
    /// </summary>
    public Dictionary<int/*townIndex*/, Dictionary<int/*stageIndex*/, Dictionary<EStageDifficulty, ushort>>> townData;
    /// <summary>
    /// Stage ids grouped by difficulty. Like townData, it is reset by EndLoadStage, which puts
    /// nothing into it.
    /// </summary>
    public Dictionary<EStageDifficulty, List<ushort/*stageId*/>> dungeonList;
    public Dictionary<int, TownPuzzleRewardData> townPuzzleRewardData;
    public Dictionary<ushort, SkillData> m_SkillData;
    public Dictionary<ushort, StatusData> m_StatusData;
    public Dictionary<ushort, ActionData> m_ActionData;
    public Dictionary<ushort, DialogData> m_DialogData;
    public Dictionary<ushort, NpcData> npcData;
    /// <summary>
    /// Created or cleared by EndLoadNpc before the NPC rows are stored; that method adds no entries
    /// to it.
    /// </summary>
    public List<ushort> beautyPicture;
    /// <summary>
    /// Two-level lookup: NPC ID, then level cast to ushort, giving the grow row for that level.
    /// </summary>
    public Dictionary<ushort, Dictionary<ushort, NpcGrowData>> npcGrowData;
    public Dictionary<ushort, NpcStageData> npcStageData;
    public Dictionary<ushort, MissionData> missionData;
    /// <summary>
    /// One inner list per groupIndex. Each inner list holds positions into randomNameData, not the
    /// rows themselves, so both fields must come from the same EndLoadRandomName call.
    /// </summary>
    public List<List<int>> randomNameList = new List<List<int>>();
    /// <summary>
    /// Raw name rows in file order; randomNameList entries index into this array.
    /// </summary>
    public RandomNameData[] randomNameData;
    public Dictionary<int, EmojiData> emojiData;
    public Dictionary<ushort, ItemData> itemData;
    public Dictionary<ushort, LuckyBagData> luckyBagData;
    public Dictionary<ushort, LVData> lvData;
    public Dictionary<ushort, GemData> gemData;
    /// <summary>
    /// Keyed by each row's Id cast to the EUISell enum, so lookups use enum values rather than raw
    /// numbers.
    /// </summary>
    public Dictionary<EUISell, UISellData> uiSellData;
    public Dictionary<ushort, FormulaData> formulaData;
    public Dictionary<ushort, MallData> mallData;
    public Dictionary<ushort, MallEventData> malleventData;
    /// <summary>
    /// Activity rows keyed by their byte Id, so at most 256 distinct keys can exist.
    /// </summary>
    public Dictionary<byte, ActivityData> m_DactivityData;
    public Dictionary<ushort, AchievementData2> achievementData2;
    public Dictionary<ushort, ushort> achievementTitleData;
    public Dictionary<ushort, AnimatorData> animatorData;
    public Dictionary<byte, TutorialData> tutorialData;
    public Dictionary<ushort, VipData> vipData;
    public Dictionary<byte, LeaderboardData> leaderboardData;
    public Dictionary<ushort, LoginRewareData> loginRewareData;
    public Dictionary<ushort, OrganizeData> organizeData;
    /// <summary>
    /// LVupData rows in file order, indexed by position in the array rather than by any id field.
    /// </summary>
    public LVUpData[] lvUpData;
    public Dictionary<ushort, AnnouncementData> announcementData;
    public Dictionary<ushort, StageTriggerData> stageTriggerData;
    public Dictionary<byte, IAGoldData> iaGoldData;
    public Dictionary<byte, MCGoldData> mcGoldData;
    public List<ushort> partnersList;
    /// <summary>
    /// Money roll rows kept as a plain array in file order; EndLoadMoneyRollData copies them one by
    /// one into a new array.
    /// </summary>
    public MoneyRollData[] moneyRollData;
    public RandomEventData[] randomEventData;
    public Dictionary<ushort, MergeData> mergeData;
    /// <summary>
    /// Kept as a plain array in file order; EndLoadIndianaPageData copies each parsed row into a
    /// fresh array.
    /// </summary>
    public IndianaPageData[] indianaPageData;
    public IndianaMergeData[] indianaMergeData;
    /// <summary>
    /// Holds the parser's own array, not a copy; EndLoadGuildActivityRewardData assigns the parsed
    /// array directly.
    /// </summary>
    public GuildActivityRewardData[] guildActivityRewardData;

    /// <summary>
    /// Must equal the number of Load calls StartLoad starts: one for TextData_C plus 61 more,
    /// giving 62. StartLoad waits until loadedCount reaches this value, so adding or removing a
    /// Load call without updating it makes StartLoad wait forever or finish before every table is
    /// in.
    /// </summary>
    public const float totalCount = 62;
    /// <summary>
    /// StartLoad sets it to zero and Load adds one each time an asset request returns. It is a
    /// float so loadProgress divides without integer truncation.
    /// </summary>
    public float loadedCount;

    /// <summary>
    /// Fraction from 0 to 1 during StartLoad. For example, 31 returned requests give 31 / 62 = 0.5.
    /// RecordEditor_LoadTextData also adds to loadedCount, so the value can pass 1 if it runs after
    /// a full load.
    /// </summary>
    public float loadProgress { get { return loadedCount / totalCount; } }

    /// <summary>
    /// Set to true by EndLoadServer only after a non-null server array arrives. StartLoad loads
    /// nothing else until it is true, and nothing shown here sets it back to false.
    /// </summary>
    public bool IsLoadServerList = false;

    /// <summary>
    /// True only when every FTP_Word slot holds non-empty text after LoadFTPtxt finishes all
    /// downloads.
    /// </summary>
    public bool IsLoadFTPTxt = false;

    /// <summary>
    /// Each name before Max is also a file name: LoadFTPtxt requests "Contract.txt" and
    /// "Ftpword.txt" under RESOURCES_VERSION_PATH. Max is the entry count and sizes FTP_Word, so a
    /// new file type must be added before Max.
    /// </summary>
    public enum FTPType
    {
        Contract,
        Ftpword,
        Max,
    }

    /// <summary>
    /// Slot i holds the text of the file named by (FTPType)i. A failed download leaves the slot
    /// untouched, so it stays null or keeps text from an earlier run.
    /// </summary>
    public string[] FTP_Word = new string[(int)FTPType.Max];

    /// <summary>
    /// Full load sequence. It first resets the counter and takes the lock, then downloads the
    /// server list and waits for it. It then awaits the text table, starts all other tables
    /// concurrently, and waits until every counted load has returned before releasing the lock.
    /// Callers can yield on it to know the tables are in place.
    /// </summary>
    public System.Collections.IEnumerator StartLoad()
    {
        loadedCount = 0;

        // The "DATA" lock is taken before the first request and released only at the very end, so
        // it covers the whole load, including the server list retries.
        RMS.AddRMSLock("DATA");
        // Not counted in loadedCount. EndLoadServer restarts the download on failure, so this loop
        // waits until a download succeeds, with no limit on attempts.
        CoroutineMgr.StartCoroutineEx(this.LoadServerList<ServerData>("ServerList", EndLoadServer));
        while (!IsLoadServerList)
        {
            yield return null;
        }
        // Awaited, unlike the loads below, so textDictionary is filled and UIWaiting has refreshed
        // its text before any other table's callback runs.
        yield return CoroutineMgr.StartCoroutineEx(this.Load<UseTextData>("TextData_C", StructReader.ReadUseTextDataArray, EndLoadTextData)).coroutine;
         // From here on each load is started without waiting. The loads run together and can
         // finish in any order, so no EndLoad method below can rely on another of these tables
         // being ready.
         CoroutineMgr.StartCoroutineEx(this.Load<StageData>("StageData_C", StructReader.ReadStageDataArray, EndLoadStage));
         CoroutineMgr.StartCoroutineEx(this.Load<StageLogicData>("StageLogicData_C", DataReader.ReadStageLogicDataArray, EndLoadStageLogic));
        CoroutineMgr.StartCoroutineEx(this.Load<WorldData>("WorldData_C", DataReader.ReadWorldDataArray, EndLoadWorld));
        CoroutineMgr.StartCoroutineEx(this.Load<TownPuzzleRewardData>("TownPuzzleRewardData_C", StructReader.ReadTownPuzzleRewardDataArray, EndLoadTownPuzzleReward));
         CoroutineMgr.StartCoroutineEx(this.Load<SkillData>("SkillData_C", DataReader.ReadSkillDataArray, EndLoadSkill));
         CoroutineMgr.StartCoroutineEx(this.Load<ActionData>("ActionData_C", DataReader.ReadActionDataArray, EndLoadAction));
         CoroutineMgr.StartCoroutineEx(this.Load<StatusData>("StatusData_C", DataReader.ReadStatusDataArray, EndLoadStatus));
         CoroutineMgr.StartCoroutineEx(this.Load<NpcGrowData>("NpcGrowData_C", DataReader.ReadNpcGrowDataArray, EndLoadNpcGrow));
         CoroutineMgr.StartCoroutineEx(this.Load<NpcStageData>("NpcStageData_C", StructReader.ReadNpcStageDataArray, EndLoadNpcStage));
         CoroutineMgr.StartCoroutineEx(this.Load<DialogData>("DialogData_C", StructReader.ReadDialogDataArray, EndLoadDialog));
         CoroutineMgr.StartCoroutineEx(this.Load<MissionData>("MissionData_C", StructReader.ReadMissionDataArray, EndLoadMission));
         CoroutineMgr.StartCoroutineEx(this.Load<RandomNameData>("RandomNameData_C", StructReader.ReadRandomNameDataArray, EndLoadRandomName));
         CoroutineMgr.StartCoroutineEx(this.Load<EmojiData>("EmojiData_C", StructReader.ReadEmojiDataArray, EndLoadEmoji));
         CoroutineMgr.StartCoroutineEx(this.Load<ItemData>("ItemData_C", StructReader.ReadItemDataArray, EndLoadItem));
         CoroutineMgr.StartCoroutineEx(this.Load<LuckyBagData>("LuckyBagData_C", StructReader.ReadLuckyBagDataArray, EndLoadLuckyBag));
         CoroutineMgr.StartCoroutineEx(this.Load<LVData>("LVData_C", StructReader.ReadLVDataArray, EndLoadLVData));
         CoroutineMgr.StartCoroutineEx(this.Load<GemData>("GemData_C", StructReader.ReadGemDataArray, EndLoadGemData));
         CoroutineMgr.StartCoroutineEx(this.Load<UISellData>("UISellData_C", StructReader.ReadUISellDataArray, EndLoadUISellData));
         CoroutineMgr.StartCoroutineEx(this.Load<FormulaData>("FormulaData_C", StructReader.ReadFormulaDataArray, EndLoadFormulaDataData));
         CoroutineMgr.StartCoroutineEx(this.Load<MallData>("MallData_C", StructReader.ReadMallDataArray, EndLoadMallData));
         CoroutineMgr.StartCoroutineEx(this.Load<MallEventData>("MallEventData_C", StructReader.ReadMallEventDataArray, EndLoadMallEventData));
         CoroutineMgr.StartCoroutineEx(this.Load<ActivityData>("ActivityData_C", StructReader.ReadActivityDataArray, EndLoadActivity));
         CoroutineMgr.StartCoroutineEx(this.Load<AchievementData2>("AchievementData_C", StructReader.ReadAchievementDataArray2, EndLoadAchievement2));
         CoroutineMgr.StartCoroutineEx(this.Load<AnimatorData>("AnimatorData_C", StructReader.ReadAnimatorDataArray, EndLoadAnimator));
         CoroutineMgr.StartCoroutineEx(this.Load<TutorialData>("TutorialData_C", StructReader.ReadTutorialDataArray, EndLoadTutorial));
         CoroutineMgr.StartCoroutineEx(this.Load<VipData>("VipData_C", StructReader.ReadVipDataArray, EndLoadVip));
         CoroutineMgr.StartCoroutineEx(this.Load<LeaderboardData>("LeaderboardData_C", StructReader.ReadLeaderboardDataArray, EndLoadLeaderboard));
         // The DailyLoginReward_C file is parsed into LoginRewareData rows and stored in
         // loginRewareData.
         CoroutineMgr.StartCoroutineEx(this.Load<LoginRewareData>("DailyLoginReward_C", StructReader.ReadLoginRewareDataArray, EndLoadLoginReware));
         // IllegalNameData_C and DirtywordData_C share the same row type and reader but go to
         // different callbacks and different static lists on Text.
         CoroutineMgr.StartCoroutineEx(this.Load<IllegalNameData>("IllegalNameData_C", StructReader.ReadIllegalNameDataArray, EndLoadIllegalNameData));
         CoroutineMgr.StartCoroutineEx(this.Load<OrganizeData>("OrganizeData_C", StructReader.ReadOrganizeDataArray, EndLoadOrganizeData));
         CoroutineMgr.StartCoroutineEx(this.Load<IllegalNameData>("DirtywordData_C", StructReader.ReadIllegalNameDataArray, EndLoadDirtyWordData));
         CoroutineMgr.StartCoroutineEx(this.Load<NpcData>("NpcData_C", DataReader.ReadNpcDataArray, EndLoadNpc));
         CoroutineMgr.StartCoroutineEx(this.Load<LVUpData>("LVupData_C", StructReader.ReadLVUpDataArray, EndLoadLVUp));
         CoroutineMgr.StartCoroutineEx(this.Load<StageTriggerData>("StageTriggerData_C", StructReader.ReadStageTriggerDataArray, EndLoadStageTrigger));
        CoroutineMgr.StartCoroutineEx(this.Load<IAGoldData>("IAGold_C", StructReader.ReadIAGoldDataArray, EndLoadIAGold));
        CoroutineMgr.StartCoroutineEx(this.Load<MCGoldData>("MCGold_C", StructReader.ReadMCGoldDataArray, EndLoadMCGold));

        CoroutineMgr.StartCoroutineEx(this.Load<MoneyRollData>("MoneyRollData_C", StructReader.ReadMoneyRollDataArray, EndLoadMoneyRollData));
        CoroutineMgr.StartCoroutineEx(this.Load<RandomEventData>("RandomEventData_C", StructReader.ReadRandomEventDataArray, EndLoadRandomEventData));
        // MergeData rows are handled by EndLoadCompositeData, which fills mergeData.
        CoroutineMgr.StartCoroutineEx(this.Load<MergeData>("MergeData_C", StructReader.ReadMergeDataArray, EndLoadCompositeData));
        CoroutineMgr.StartCoroutineEx(this.Load<IndianaPageData>("IndianaPageData_C", StructReader.ReadIndianaPageDataArray, EndLoadIndianaPageData));
        CoroutineMgr.StartCoroutineEx(this.Load<IndianaMergeData>("IndianaMergeData_C", StructReader.ReadIndianaMergeDataArray, EndLoadIndianaMergeData));
        CoroutineMgr.StartCoroutineEx(this.Load<GuildActivityRewardData>("GuildActivityRewardData_C", StructReader.ReadGuildActivityRewardDataArray, EndLoadGuildActivityRewardData));
        CoroutineMgr.StartCoroutineEx(this.Load<HeroData>("HeroData_C", DataReader.ReadHeroDataArray, EndLoadHeroData));
        // No EndLoad callback here. Load runs AIManager.LoadAIData on the bytes for its own
        // effects and discards the returned array, but the request still counts toward totalCount.
        CoroutineMgr.StartCoroutineEx(this.Load<int>("AIData", AIManager.LoadAIData));
        CoroutineMgr.StartCoroutineEx(this.Load<HeroEquipData>("Heroequ_C", DataReader.ReadHeroEquipDataArray, EndLoadHeroEquipData));
        CoroutineMgr.StartCoroutineEx(this.Load<HeadIconDataType>("HeadData_C", DataReader.ReadHeadIconDataTypeArray, EndLoadHeadIconData));
        CoroutineMgr.StartCoroutineEx(this.Load<RandomData>("RandomTable_C", DataReader.ReadRandomDataArray, EndLoadRandomTable));
        CoroutineMgr.StartCoroutineEx(this.Load<IntensifyData>("intensify_C", DataReader.ReadIntensifyDataArray, EndLoadIntensifyData));
        CoroutineMgr.StartCoroutineEx(this.Load<GashaponItemDataType>("HeroBoxData_C", DataReader.ReadGashaponItemDataTypeArray, EndLoadGashaponItemData));
        CoroutineMgr.StartCoroutineEx(this.Load<GashaponKindDataType>("HeroBox2Data_C", DataReader.ReadGashaponKindDataTypeArray, EndLoadGashaponKindData));
        CoroutineMgr.StartCoroutineEx(this.Load<PurifyData>("purify_C", DataReader.ReadPurifyDataArray, EndLoadPurifyData));
        CoroutineMgr.StartCoroutineEx(this.Load<BuildData>("Organizebuilding_C", DataReader.ReadBuildDataArray, EndLoadBuildData));
        CoroutineMgr.StartCoroutineEx(this.Load<UINpcData>("UINpcData_C", DataReader.ReadUINpcDataArray, EndLoadUINpcData));
        CoroutineMgr.StartCoroutineEx(this.Load<SpecialattrData>("SpecialattrData_C", DataReader.ReadSpecialattrDataArray, EndLoadSpecialattrData));
        CoroutineMgr.StartCoroutineEx(this.Load<RecallData>("RecallData_C", DataReader.ReadRecallDataArray,EndLoadRecallData));
        CoroutineMgr.StartCoroutineEx(this.Load<ArenaRewardData>("PVPRewardData_C", StructReader.ReadArenaRewardDataArray,EndLoadArenaRewardData));
        CoroutineMgr.StartCoroutineEx(this.Load<EatCookieData>("EatCookieData_C", StructReader.ReadEatCookieDataArray,EndLoadEatCookieData));
        CoroutineMgr.StartCoroutineEx(this.Load<TransportData>("TansportData_C", DataReader.ReadTansportDataArray,EndLoadTansportData));
        CoroutineMgr.StartCoroutineEx(this.Load<EnchantingData>("EnchantingData_C", DataReader.ReadEnchantingDataArray, EndLoadEnchantingData));
        CoroutineMgr.StartCoroutineEx(this.Load<RookieGuideDataType>("RookieGuideData_C", DataReader.ReadRookieGuideDataTypeArray,EndLoadRookieGuideData));
        // The EndLoadWorld overload taking WorldRewardData[] is picked because the delegate type
        // is EndLoadCallback<WorldRewardData>. This row type goes into WorldRewardDataDic, not
        // WorldDataDic.
        CoroutineMgr.StartCoroutineEx(this.Load<WorldRewardData>("WorldRewardData_C", DataReader.ReadWorldRewardDataArray, EndLoadWorld));

        yield return null;

        // Polls once per frame. Because Load counts a request when it returns, this exits after
        // the last asset request returns and its synchronous parse and callback have run.
        while (loadedCount < totalCount)
        {
            yield return null;
        }

        RMS.DelRMSLock("DATA");
    }

    /// <summary>
    /// Reloads only the text table, through the same Load and EndLoadTextData path as StartLoad. It
    /// adds one to loadedCount, and it clears and refills textDictionary and refreshes UIWaiting.
    /// </summary>
    public System.Collections.IEnumerator RecordEditor_LoadTextData()
    {
        yield return CoroutineMgr.StartCoroutineEx(this.Load<UseTextData>("TextData_C", StructReader.ReadUseTextDataArray, EndLoadTextData)).coroutine;
    }

    /// <summary>
    /// Parser step: turns the raw bytes of a TextAsset into an array of rows.
    /// </summary>
    private delegate T[] EndByteLoadCallback<T>(byte[] data);

    /// <summary>
    /// Consumer step: receives the parsed rows and stores them on this instance.
    /// </summary>
    private delegate void EndLoadCallback<T>(T[] data);

    /// <summary>
    /// Generic table loader used by every entry in StartLoad. It loads the named TextAsset through
    /// RMS, counts the request and, if a parser is given, parses the bytes. The result goes to the
    /// first callback if one is given; otherwise it is discarded.
    /// </summary>
    private IEnumerator Load<T>(string fileName, EndByteLoadCallback<T> readAyback, params EndLoadCallback<T>[] callback)
    {
        // RMS.LoadEx writes the loaded asset into this holder's data field, which is read after
        // the yield.
        RMSUnityObject tempObject = new RMSUnityObject();

        yield return RMS.LoadEx<TextAsset>(fileName, tempObject);
        // Counted as soon as the asset request returns, before parsing. So loadProgress tracks
        // returned requests, and the count has already risen if parsing or the callback then
        // throws.
        loadedCount++;
        
        if (readAyback != null)
        {
            // Only callback[0] is ever invoked; any further callbacks passed in the params array
            // are ignored.
            if (callback.Length > 0)
            {
                callback[0](readAyback(((TextAsset)tempObject.data).bytes));
            }
            else
            {
                // Without a callback the parser still runs for its side effects, as with AIData,
                // and its returned array is dropped.
                readAyback(((TextAsset)tempObject.data).bytes);
            }
        }
    }

    /// <summary>
    /// Replaces the contents of loadingData with the given rows in order. An existing list is
    /// cleared and refilled rather than replaced, so the same list object is kept; the capacity
    /// from data.Length applies only when the list is first created.
    /// </summary>
    private void EndLoadLoading(LoadingData[] data)
    {
        if (loadingData == null)
        {
            loadingData = new List<LoadingData>(data.Length);
        }
        else
        {
            loadingData.Clear();
        }

        loadingData.AddRange(data);
    }

    /// <summary>
    /// Downloads a JSON array over WWW from the base server URL and deserializes it with Json.NET
    /// into T[]. Unlike Load, it does not go through RMS and does not touch loadedCount. The first
    /// callback always runs, with either the array or null.
    /// </summary>
    private System.Collections.IEnumerator LoadServerList<T>(string fileName, params EndLoadCallback<T>[] callback)
    {
        // The name gets the RESOURCES_VERSION_PATH prefix and a ".txt" suffix before RMSGlobal
        // turns it into a full URL. For example, "ServerList" becomes RESOURCES_VERSION_PATH +
        // "ServerList.txt".
        fileName = RMSGlobal.RESOURCES_VERSION_PATH + fileName;
        string _URL = RMSGlobal.GetBaseServerUrl(fileName + ".txt");

        WWW www = new WWW(_URL);
        // Yielding the WWW object suspends the coroutine until the download completes or fails.
        yield return www;
        T[] data = null;
        // On a transport error, data stays null and the callback receives null, so EndLoadServer
        // starts a new download.
        if (string.IsNullOrEmpty(www.error))
        {
            using (MemoryStream ms = new MemoryStream(www.bytes))
            {
                // Bytes are decoded as UTF-8 before parsing, so the server file must be UTF-8
                // text.
                using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8))
                {
                    var jsonStr = sr.ReadToEnd();
                    // A JSON text of "null" deserializes to null, which is also passed to the callback.
                    data = JsonConvert.DeserializeObject<T[]>(jsonStr);
                }
            }
        }
        // Disposed only after the bytes have been copied into the stream and parsed, and before
        // the callback runs.
        www.Dispose();
        www = null;
        if (callback.Length > 0)
        {
            callback[0](data);
        }
    }

    /// <summary>
    /// Downloads each FTPType text file in turn into FTP_Word and then sets IsLoadFTPTxt. If every
    /// file came back non-empty, it asks the UIWaiting screen, when one is open, to split the
    /// words. Nothing in StartLoad calls it, so it runs only when started separately.
    /// </summary>
    public System.Collections.IEnumerator LoadFTPtxt()
    {
        for (int i = 0; i < FTP_Word.Length; i++)
        {
            string _FileName = RMSGlobal.RESOURCES_VERSION_PATH + ((FTPType)i).ToString();
            string _URL = RMSGlobal.GetBaseServerUrl(_FileName + ".txt");
            WWW www = new WWW(_URL);
            // Downloads run one after another, not in parallel, because each waits on its own WWW
            // before the loop moves on.
            yield return www;
            if (string.IsNullOrEmpty(www.error))
            {
                using (MemoryStream ms = new MemoryStream(www.bytes))
                {
                    using (StreamReader sr = new StreamReader(ms, System.Text.Encoding.UTF8))
                    {
                        FTP_Word[i] = sr.ReadToEnd();
                    }
                }
            }
            www.Dispose();
            www = null;
        }
        // All-or-nothing: starts as true and is cleared if any slot is null or empty, including a
        // slot whose download failed this run and held nothing before.
        IsLoadFTPTxt = true;
        for (int i = 0; i < FTP_Word.Length; i++)
        {
            if (FTP_Word[i] == null || FTP_Word[i].Length == 0)
            {
                IsLoadFTPTxt = false;
            }
        }

        if (IsLoadFTPTxt)
        {
            // WordSplit is called only after all texts are present. If no UIWaiting exists, the
            // flag is still set and the texts stay in FTP_Word.
            UIWaiting _Ui = UIs.GetUI<UIWaiting>();
            if (_Ui != null)
            {
                _Ui.WordSplit();
            }
        }
    }

    /// <summary>
    /// Rebuilds textDictionary from the text rows and then tells UIWaiting to reload its words. It
    /// runs both from StartLoad and from RecordEditor_LoadTextData.
    /// </summary>
    private void EndLoadTextData(UseTextData[] data)
    {

        if (textDictionary == null)
        {
            textDictionary = new Dictionary<uint, string>(data.Length);
        }
        else
        {
            textDictionary.Clear();
        }
        for (int i = 0; i < data.Length; i++)
        {
            // The first row for an idx wins; later rows with the same idx are skipped.
            if (!textDictionary.ContainsKey(data[i].idx))
            {
                // Turns each two-character backslash-n sequence into a newline. For example, the
                // stored text A\nB, with a literal backslash, becomes "A" and "B" on two lines.
                textDictionary.Add(data[i].idx, data[i].text.Replace("\\n", "\n"));
            }
        }

        // Called after the dictionary is complete, so the UI reads the new texts.
        UIWaiting _Ui = UIs.GetUI<UIWaiting>();
        if (_Ui != null)
        {
            _Ui.LoadTextWord();
        }
    }

    /// <summary>
    /// Callback for LoadServerList. A null array restarts the download, and a non-null one fills
    /// ServerIdAy and serverData and releases StartLoad.
    /// </summary>
    private void EndLoadServer(ServerData[] data)
    {
        if (data == null)
        {
            D.Log("FUCKQQQQQQ Server == null");
            // Starts another download at once, with no delay or attempt limit, and returns. This
            // repeats until the server list parses to a non-null array.
            CoroutineMgr.StartCoroutineEx(this.LoadServerList<ServerData>("ServerList", EndLoadServer));
        }
        else
        {
            // ServerIdAy keeps every row's Id in file order, including repeated Ids. serverData
            // below keeps only the first row per Id, so the two can differ in length.
            ServerIdAy = new int[data.Length];
            for (int i = 0; i < data.Length; i++)
            {
                ServerIdAy[i] = data[i].Id;
            }

            if (serverData == null)
            {
                serverData = new Dictionary<int, ServerData>(data.Length);
            }
            else
            {
                serverData.Clear();
            }
            for (int i = 0; i < data.Length; i++)
            {
                if (!serverData.ContainsKey(data[i].Id))
                {
                    // ServerIdAy[i] was copied from data[i].Id above, so this key matches the
                    // ContainsKey check.
                    serverData.Add(ServerIdAy[i], data[i]);
                }
            }

            // Set only on success. This is what lets StartLoad move past its first wait loop.
            IsLoadServerList = true;
        }
    }

    /// <summary>
    /// Rebuilds stageData keyed by m_ID, keeping the first row per id. It also creates or clears
    /// townData and dungeonList but adds no entries to them.
    /// </summary>
    private void EndLoadStage(StageData[] data)
    {
        if (stageData == null)
        {
            stageData = new Dictionary<ushort, StageData>(data.Length);
        }
        else
        {
            stageData.Clear();
        }

        if (townData == null)
        {
            townData = new Dictionary<int, Dictionary<int, Dictionary<EStageDifficulty, ushort>>>();
        }
        else
        {
            townData.Clear();
        }

        if (dungeonList == null)
        {
            dungeonList = new Dictionary<EStageDifficulty, List<ushort>>();
        }
        else
        {
            dungeonList.Clear();
        }

        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                // A repeated m_ID is skipped, so the first row in the file wins.
                if (stageData.ContainsKey(data[i].m_ID))
                {
                    continue;
                }
                stageData.Add(data[i].m_ID, data[i]);
            }
        }
    }

    /// <summary>
    /// Adds world rows to WorldDataDic by ID and counts new rows whose Type is 1 in
    /// m_WorldStageCount. The dictionary and the counter are not cleared here, so a second call
    /// adds to what is already there, and ids already present are skipped and not counted again.
    /// </summary>
    private void EndLoadWorld(WorldData[] idata)
    {
        if (WorldDataDic == null)
        {
            WorldDataDic = new Dictionary<ushort, WorldData>();
        }

        if (idata != null)
        {
            for (int i = 0; i < idata.Length; i++)
            {
                if (WorldDataDic.ContainsKey(idata[i].ID))
                {
                    continue;
                }
                WorldDataDic.Add(idata[i].ID, idata[i]);
                // Counted only for rows actually added, so a repeated ID does not raise
                // m_WorldStageCount.
                if (idata[i].Type == 1) // 副本
                {
                    m_WorldStageCount++;
                }
            }
        }
    }

    /// <summary>
    /// Loads one plant layout and returns it through loadedData.data, because a coroutine cannot
    /// return a value. The plant id is mapped to an asset name and the asset is loaded through RMS
    /// only while the application is playing. The bytes are then read as a stage id, an object
    /// count and that many object records.
    /// </summary>
    public IEnumerator LoadPlantData(uint plantId, RMSSystemObject loadedData)
    {
        // Cleared first, so the caller sees null whenever the method stops early.
        loadedData.data = null;
        string stageName = PlantController.Plant_Id_To_Name(plantId);
        RMSUnityObject tempObject = new RMSUnityObject();
        // Outside play mode no load is attempted, tempObject.data stays null and the method ends
        // with loadedData.data still null.
        if (Application.isPlaying)
        {
            yield return CoroutineMgr.StartCoroutineEx(RMS.LoadEx<TextAsset>(stageName, tempObject)).coroutine;
        }
        if (tempObject.data == null)
        {
            yield break;
        }

        TextAsset textData = (TextAsset)tempObject.data;

        // The whole asset is copied into a Packet, and the values below are read from it in order.
        Packet packetData = new Packet();
        packetData.Add(textData.bytes, 0, textData.bytes.Length);

        // Two ushorts in a row: the stage id, then the number of object records that follow.
        ushort stageId = packetData.Get<ushort>(0);
        ushort objectsCount = packetData.Get<ushort>(0);
        PlantData tempPlantData = new PlantData(stageId, objectsCount);
        // Reads exactly objectsCount records; each Get fills a fresh PlantObjectData instance.
        for (int i = 0; i < objectsCount; i++)
        {
            tempPlantData.objects.Add(packetData.Get<PlantObjectData>(new PlantObjectData()));
        }

        // Assigned only after all records are read, so the caller never sees a half-built
        // PlantData.
        loadedData.data = tempPlantData;
    }

    /// <summary>
    /// Adds stage logic rows to m_DicStageLogicData by Id. The dictionary is created when missing
    /// but never cleared here.
    /// </summary>
    private void EndLoadStageLogic(StageLogicData[] data)
    {
        if (m_DicStageLogicData == null)
        {
            m_DicStageLogicData = new Dictionary<ushort, StageLogicData>();
        }

        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                // There is no ContainsKey check here: Dictionary.Add throws ArgumentException on a
                // repeated Id, whether the repeat is inside the file or from an earlier call.
                m_DicStageLogicData.Add(data[i].Id, data[i]);
            }
        }
    }

    /// <summary>
    /// Rebuilds townPuzzleRewardData keyed by Id, keeping the first row per Id. As in the loaders
    /// below, data.Length sets the capacity only when the dictionary is first created.
    /// </summary>
    private void EndLoadTownPuzzleReward(TownPuzzleRewardData[] data)
    {
        if (townPuzzleRewardData == null)
        {
            townPuzzleRewardData = new Dictionary<int, TownPuzzleRewardData>(data.Length);
        }
        else
        {
            townPuzzleRewardData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!townPuzzleRewardData.ContainsKey(data[i].Id))
                {
                    townPuzzleRewardData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_SkillData keyed by Id. The existing dictionary is cleared rather than replaced,
    /// and later rows with a seen Id are dropped.
    /// </summary>
    private void EndLoadSkill(SkillData[] data)
    {
        if (m_SkillData == null)
        {
            m_SkillData = new Dictionary<ushort, SkillData>(data.Length);
        }
        else
        {
            m_SkillData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_SkillData.ContainsKey(data[i].Id))
                {
                    m_SkillData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_ActionData keyed by m_Id, keeping the first row for each id.
    /// </summary>
    private void EndLoadAction(ActionData[] data)
    {
        if (m_ActionData == null)
        {
            m_ActionData = new Dictionary<ushort, ActionData>(data.Length);
        }
        else
        {
            m_ActionData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_ActionData.ContainsKey(data[i].m_Id))
                {
                    m_ActionData.Add(data[i].m_Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_StatusData keyed by Id, keeping the first row for each id.
    /// </summary>
    private void EndLoadStatus(StatusData[] data)
    {
        if (m_StatusData == null)
        {
            m_StatusData = new Dictionary<ushort, StatusData>(data.Length);
        }
        else
        {
            m_StatusData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_StatusData.ContainsKey(data[i].Id))
                {
                    m_StatusData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds npcGrowData as NPC ID, then level, then row. For example, rows (ID 5, Level 1), (ID
    /// 5, Level 2) and (ID 5, Level 1) give npcGrowData[5] with keys 1 and 2, holding the first two
    /// rows.
    /// </summary>
    private void EndLoadNpcGrow(NpcGrowData[] data)
    {
        if (npcGrowData == null)
        {
            npcGrowData = new Dictionary<ushort, Dictionary<ushort, NpcGrowData>>();
        }
        else
        {
            npcGrowData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!npcGrowData.ContainsKey(data[i].ID))
                {
                    // The inner dictionary is created the first time an ID appears, so every
                    // stored ID has at least one level entry.
                    npcGrowData.Add(data[i].ID, new Dictionary<ushort, NpcGrowData>());
                }
                // Level is cast to ushort for the key, so lookups must use the same ushort value.
                if (!npcGrowData[data[i].ID].ContainsKey((ushort)data[i].Level))
                {
                    npcGrowData[data[i].ID].Add((ushort)data[i].Level, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds npcStageData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadNpcStage(NpcStageData[] data)
    {
        if (npcStageData == null)
        {
            npcStageData = new Dictionary<ushort, NpcStageData>(data.Length);
        }
        else
        {
            npcStageData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!npcStageData.ContainsKey(data[i].Id))
                {
                    npcStageData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_DialogData keyed by m_ID, keeping the first row per id.
    /// </summary>
    private void EndLoadDialog(DialogData[] data)
    {
        if (m_DialogData == null)
        {
            m_DialogData = new Dictionary<ushort, DialogData>(data.Length);
        }
        else
        {
            m_DialogData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_DialogData.ContainsKey(data[i].m_ID))
                {
                    m_DialogData.Add(data[i].m_ID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds missionData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadMission(MissionData[] data)
    {
        if (missionData == null)
        {
            missionData = new Dictionary<ushort, MissionData>(data.Length);
        }
        else
        {
            missionData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!missionData.ContainsKey(data[i].Id))
                {
                    missionData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Stores the raw rows and builds randomNameList, which groups row positions by groupIndex. For
    /// example, groups 0, 0, 1 give [[0, 1], [2]].
    /// </summary>
    private void EndLoadRandomName(RandomNameData[] data)
    {
        // Assigned before grouping, so the positions stored in randomNameList refer to this same
        // array.
        randomNameData = data;
        if (randomNameList == null)
        {
            randomNameList = new List<List<int>>();
        }
        else
        {
            randomNameList.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                // Only one new group list is added per row. So groupIndex values must first appear
                // in order 0, 1, 2 and so on; a row whose groupIndex is more than one past the
                // last group makes the indexer below throw ArgumentOutOfRangeException.
                if (data[i].groupIndex >= randomNameList.Count)
                {
                    randomNameList.Add(new List<int>());
                }
                randomNameList[data[i].groupIndex].Add(i);
            }
        }
    }

    /// <summary>
    /// Rebuilds emojiData keyed by the int Id, keeping the first row per id.
    /// </summary>
    private void EndLoadEmoji(EmojiData[] data)
    {
        if (emojiData == null)
        {
            emojiData = new Dictionary<int, EmojiData>(data.Length);
        }
        else
        {
            emojiData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!emojiData.ContainsKey(data[i].Id))
                {
                    emojiData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds itemData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadItem(ItemData[] data)
    {
        if (itemData == null)
        {
            itemData = new Dictionary<ushort, ItemData>(data.Length);
        }
        else
        {
            itemData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!itemData.ContainsKey(data[i].Id))
                {
                    itemData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds luckyBagData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadLuckyBag(LuckyBagData[] data)
    {
        if (luckyBagData == null)
        {
            luckyBagData = new Dictionary<ushort, LuckyBagData>(data.Length);
        }
        else
        {
            luckyBagData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!luckyBagData.ContainsKey(data[i].Id))
                {
                    luckyBagData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds lvData keyed by m_Level rather than by an id, so each level maps to the first row
    /// that names it.
    /// </summary>
    private void EndLoadLVData(LVData[] data)
    {
        if (lvData == null)
        {
            lvData = new Dictionary<ushort, LVData>(data.Length);
        }
        else
        {
            lvData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!lvData.ContainsKey(data[i].m_Level))
                {
                    lvData.Add(data[i].m_Level, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds gemData keyed by the lowercase id field, keeping the first row per id.
    /// </summary>
    private void EndLoadGemData(GemData[] data)
    {
        if (gemData == null)
        {
            gemData = new Dictionary<ushort, GemData>(data.Length);
        }
        else
        {
            gemData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!gemData.ContainsKey(data[i].id))
                {
                    gemData.Add(data[i].id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds uiSellData with each row's Id cast to EUISell as the key. Two rows whose Ids cast
    /// to the same enum value keep only the first.
    /// </summary>
    private void EndLoadUISellData(UISellData[] data)
    {
        if (uiSellData == null)
        {
            uiSellData = new Dictionary<EUISell, UISellData>(data.Length);
        }
        else
        {
            uiSellData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!uiSellData.ContainsKey((EUISell)data[i].Id))
                {
                    uiSellData.Add((EUISell)data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds formulaData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadFormulaDataData(FormulaData[] data)
    {
        if (formulaData == null)
        {
            formulaData = new Dictionary<ushort, FormulaData>(data.Length);
        }
        else
        {
            formulaData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!formulaData.ContainsKey(data[i].Id))
                {
                    formulaData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds mallData keyed by the lowercase id field, keeping the first row per id.
    /// </summary>
    private void EndLoadMallData(MallData[] data)
    {
        if (mallData == null)
        {
            mallData = new Dictionary<ushort, MallData>();
        }
        else
        {
            mallData.Clear();
        }

        // Runs after the create-or-clear step, so a null array leaves an empty mallData rather
        // than a null one.
        if (data == null) return;

        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!mallData.ContainsKey(data[i].id))
                {
                    mallData.Add(data[i].id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds malleventData keyed by Id. A null array leaves it empty, because the clear has
    /// already happened.
    /// </summary>
    private void EndLoadMallEventData(MallEventData[] data)
    {
        if (malleventData == null)
        {
            malleventData = new Dictionary<ushort, MallEventData>();
        }
        else
        {
            malleventData.Clear();
        }

        if (data == null) return;

        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!malleventData.ContainsKey(data[i].Id))
                {
                    malleventData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_DactivityData keyed by the byte Id, keeping the first row per id.
    /// </summary>
    private void EndLoadActivity(ActivityData[] data)
    {
        if (m_DactivityData == null)
        {
            m_DactivityData = new Dictionary<byte, ActivityData>(data.Length);
        }
        else
        {
            m_DactivityData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_DactivityData.ContainsKey(data[i].Id))
                {
                    m_DactivityData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds achievementData2 from the AchievementData_C rows keyed by Id, keeping the first row
    /// per id.
    /// </summary>
    private void EndLoadAchievement2(AchievementData2[] data)
    {
        if (achievementData2 == null)
        {
            achievementData2 = new Dictionary<ushort, AchievementData2>(data.Length);
        }
        else
        {
            achievementData2.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!achievementData2.ContainsKey(data[i].Id))
                {
                    achievementData2.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds animatorData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadAnimator(AnimatorData[] data)
    {
        if (animatorData == null)
        {
            animatorData = new Dictionary<ushort, AnimatorData>(data.Length);
        }
        else
        {
            animatorData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!animatorData.ContainsKey(data[i].Id))
                {
                    animatorData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds tutorialData keyed by the byte ID, keeping the first row per id.
    /// </summary>
    private void EndLoadTutorial(TutorialData[] data)
    {
        if (tutorialData == null)
        {
            tutorialData = new Dictionary<byte, TutorialData>(data.Length);
        }
        else
        {
            tutorialData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!tutorialData.ContainsKey(data[i].ID))
                {
                    tutorialData.Add(data[i].ID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds vipData keyed by Id cast to ushort. Two Ids that become the same ushort after the
    /// cast keep only the first row.
    /// </summary>
    private void EndLoadVip(VipData[] data)
    {
        if (vipData == null)
        {
            vipData = new Dictionary<ushort, VipData>(data.Length);
        }
        else
        {
            vipData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!vipData.ContainsKey((ushort)data[i].Id))
                {
                    vipData.Add((ushort)data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds leaderboardData keyed by the byte Id, keeping the first row per id.
    /// </summary>
    private void EndLoadLeaderboard(LeaderboardData[] data)
    {
        if (leaderboardData == null)
        {
            leaderboardData = new Dictionary<byte, LeaderboardData>(data.Length);
        }
        else
        {
            leaderboardData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!leaderboardData.ContainsKey(data[i].Id))
                {
                    leaderboardData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_BuildData from the Organizebuilding_C rows keyed by Id, keeping the first row per
    /// id.
    /// </summary>
    private void EndLoadBuildData(BuildData[] data)
    {
        if (m_BuildData == null)
        {
            m_BuildData = new Dictionary<ushort, BuildData>(data.Length);
        }
        else
        {
            m_BuildData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_BuildData.ContainsKey(data[i].Id))
                {
                    m_BuildData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_UINpcData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadUINpcData(UINpcData[] data)
    {
        if (m_UINpcData == null)
        {
            m_UINpcData = new Dictionary<ushort, UINpcData>(data.Length);
        }
        else
        {
            m_UINpcData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_UINpcData.ContainsKey(data[i].Id))
                {
                    m_UINpcData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds loginRewareData from the DailyLoginReward_C rows keyed by Id, keeping the first row
    /// per id.
    /// </summary>
    private void EndLoadLoginReware(LoginRewareData[] data)
    {
        if (loginRewareData == null)
        {
            loginRewareData = new Dictionary<ushort, LoginRewareData>(data.Length);
        }
        else
        {
            loginRewareData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!loginRewareData.ContainsKey(data[i].Id))
                {
                    loginRewareData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Replaces the static Text.illegalNames list with the Text field of every row, in file order
    /// and with repeats kept. The list object is reused when it exists.
    /// </summary>
    private void EndLoadIllegalNameData(IllegalNameData[] data)
    {
        if (Text.illegalNames == null)
        {
            Text.illegalNames = new List<string>();
        }
        else
        {
            Text.illegalNames.Clear();
        }

        // Runs after the clear, so a null array leaves Text.illegalNames empty rather than holding
        // old names.
        if (data == null) return;

        for (int i = 0; i < data.Length; i++)
        {
            Text.illegalNames.Add(data[i].Text);
        }

    }

    /// <summary>
    /// Same steps as EndLoadIllegalNameData, but for the DirtywordData_C rows into the static
    /// Text.dirtyWords list. Repeats are kept and a null array leaves the list empty.
    /// </summary>
    private void EndLoadDirtyWordData(IllegalNameData[] data)
    {
        if (Text.dirtyWords == null)
        {
            Text.dirtyWords = new List<string>();
        }
        else
        {
            Text.dirtyWords.Clear();
        }

        if (data == null) return;

        for (int i = 0; i < data.Length; i++)
        {
            Text.dirtyWords.Add(data[i].Text);
        }

    }
    /// <summary>
    /// Rebuilds organizeData keyed by GuildLv rather than by an id, so each guild level maps to the
    /// first row that names it.
    /// </summary>
    private void EndLoadOrganizeData(OrganizeData[] data)
    {
        if (organizeData == null)
        {
            organizeData = new Dictionary<ushort, OrganizeData>(data.Length);
        }
        else
        {
            organizeData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!organizeData.ContainsKey(data[i].GuildLv))
                {
                    organizeData.Add(data[i].GuildLv, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds npcData keyed by Id, keeping the first row per id, and resets beautyPicture. Then
    /// it calls Warrior.ResetWarriorCoin.
    /// </summary>
    private void EndLoadNpc(NpcData[] data)
    {
        if (npcData == null)
        {
            npcData = new Dictionary<ushort, NpcData>(data.Length);
        }
        else
        {
            npcData.Clear();
        }

        if (beautyPicture == null)
        {
            beautyPicture = new List<ushort>();
        }
        else
        {
            beautyPicture.Clear();
        }

        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (npcData.ContainsKey(data[i].Id))
                {
                    continue;
                }
                npcData.Add(data[i].Id, data[i]);
            }
        }

        // Called after npcData is fully rebuilt, and also when the array is null, in which case
        // npcData is empty at this point.
        Singleton<Warrior>.Inst.ResetWarriorCoin();
    }

    /// <summary>
    /// Copies the LVupData rows, in order, into a new array, replacing the lvUpData field rather
    /// than changing the old array.
    /// </summary>
    private void EndLoadLVUp(LVUpData[] data)
    {
        lvUpData = new LVUpData[data.Length];
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                lvUpData[i] = data[i];
            }
        }
    }

    /// <summary>
    /// Rebuilds stageTriggerData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadStageTrigger(StageTriggerData[] data)
    {
        if (stageTriggerData == null)
        {
            stageTriggerData = new Dictionary<ushort, StageTriggerData>(data.Length);
        }
        else
        {
            stageTriggerData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!stageTriggerData.ContainsKey(data[i].Id))
                {
                    stageTriggerData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds iaGoldData from the IAGold_C rows keyed by the byte Id, keeping the first row per
    /// id.
    /// </summary>
    private void EndLoadIAGold(IAGoldData[] data)
    {
        if (iaGoldData == null)
        {
            iaGoldData = new Dictionary<byte, IAGoldData>(data.Length);
        }
        else
        {
            iaGoldData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!iaGoldData.ContainsKey(data[i].Id))
                {
                    iaGoldData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds mcGoldData from the MCGold_C rows keyed by the byte Id, keeping the first row per
    /// id.
    /// </summary>
    private void EndLoadMCGold(MCGoldData[] data)
    {
        if (mcGoldData == null)
        {
            mcGoldData = new Dictionary<byte, MCGoldData>(data.Length);
        }
        else
        {
            mcGoldData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!mcGoldData.ContainsKey(data[i].Id))
                {
                    mcGoldData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Fills mergeData keyed by the lowercase id. The dictionary is created when missing but not
    /// cleared, so repeated calls add to it, and an id already present keeps its earlier row.
    /// </summary>
    private void EndLoadCompositeData(MergeData[] data)
    {
        if (mergeData == null)
        {
            mergeData = new Dictionary<ushort, MergeData>();
        }

        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!mergeData.ContainsKey(data[i].id))
                {
                    mergeData.Add(data[i].id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Copies the page rows one by one into a fresh array in file order.
    /// </summary>
    private void EndLoadIndianaPageData(IndianaPageData[] data)
    {
        indianaPageData = new IndianaPageData[data.Length];
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                indianaPageData[i] = data[i];
            }
        }
    }

    /// <summary>
    /// Copies the merge rows one by one into a fresh array in file order.
    /// </summary>
    private void EndLoadIndianaMergeData(IndianaMergeData[] data)
    {
        indianaMergeData = new IndianaMergeData[data.Length];
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                indianaMergeData[i] = data[i];
            }
        }
    }

    /// <summary>
    /// Copies the money roll rows one by one into a fresh array in file order.
    /// </summary>
    private void EndLoadMoneyRollData(MoneyRollData[] data)
    {
        moneyRollData = new MoneyRollData[data.Length];
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                moneyRollData[i] = data[i];
            }
        }
    }

    /// <summary>
    /// Copies the random event rows one by one into a fresh array in file order.
    /// </summary>
    private void EndLoadRandomEventData(RandomEventData[] data)
    {
        randomEventData = new RandomEventData[data.Length];
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                randomEventData[i] = data[i];
            }
        }
    }
    /// <summary>
    /// Ends with guildActivityRewardData pointing at the parser's array itself. The sized array
    /// made first is replaced whenever data is non-null.
    /// </summary>
    private void EndLoadGuildActivityRewardData(GuildActivityRewardData[] data)
    {
        guildActivityRewardData = new GuildActivityRewardData[data.Length];
        if (data != null)
        {
            guildActivityRewardData = data;
        }
    }
    #region NewData
    public List<HeroEquipData> heroEquipListData;
    /// <summary>
    /// Stage logic rows by Id. Unlike most tables it is never cleared, and a repeated Id makes
    /// EndLoadStageLogic throw.
    /// </summary>
    public Dictionary<ushort, StageLogicData> m_DicStageLogicData;
    /// <summary>
    /// Number of world rows with Type 1 that EndLoadWorld has added. It is never reset in this
    /// code.
    /// </summary>
    public byte m_WorldStageCount;
    public Dictionary<ushort, WorldData> WorldDataDic;
    /// <summary>
    /// Server Ids in the order of the downloaded list, repeats included.
    /// </summary>
    public int[] ServerIdAy;
    public Dictionary<byte, HeroData> m_HeroData;
    public Dictionary<byte, HeadIconDataType> m_HeadIconData;
    /// <summary>
    /// Lookup array with one slot for each of the 65536 possible 16-bit values. Slots for ids that
    /// are not in RandomTable_C hold 0.
    /// </summary>
    public ushort[] m_RandomTable;
    public Dictionary<ushort, IntensifyData> m_IntensifyData;
    public Dictionary<byte, GashaponItemDataType> m_GashaponItemData;
    public Dictionary<EGashaponKind, GashaponKindDataType> m_GashaponKindData;
    public Dictionary<ushort, PurifyData> m_PurifyData;
    /// <summary>
    /// Purify entries keyed by ID. Each one holds a weighted value pool and the 148 raw values,
    /// built by EndLoadPurifyData.
    /// </summary>
    public Dictionary<ushort, PurifyValue> m_PurifyValue;
    public Dictionary<ushort, BuildData> m_BuildData;
    public Dictionary<ushort, UINpcData> m_UINpcData;
    public Dictionary<ushort, RecallData> m_RecallData;
    public Dictionary<ushort, StoryData> m_StoryData;
    public Dictionary<ushort, SpecialattrData> m_SpecialattrData;
    public Dictionary<ushort, ArenaRewardData> m_DPVPReward;
    /// <summary>
    /// The EatCookieData_C rows as returned by the parser, in file order.
    /// </summary>
    public EatCookieData[] eatCookieData;
    public Dictionary<ushort, TransportData> m_TansportData;
    public Dictionary<int, EnchantingData> m_EnchantingData;
    public Dictionary<ushort, RookieGuideDataType> m_RookieGuideData;
    public Dictionary<ushort, WorldRewardData> WorldRewardDataDic;

    /// <summary>
    /// Rebuilds m_HeroData keyed by the byte ID, keeping the first row per id.
    /// </summary>
    private void EndLoadHeroData(HeroData[] data)
    {
        if (m_HeroData == null)
        {
            m_HeroData = new Dictionary<byte, HeroData>(data.Length);
        }
        else
        {
            m_HeroData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_HeroData.ContainsKey(data[i].ID))
                {
                    m_HeroData.Add(data[i].ID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds heroEquipListData as a list in file order with one entry per ID. The first row for
    /// each ID is kept.
    /// </summary>
    private void EndLoadHeroEquipData(HeroEquipData[] data)
    {
        if (heroEquipListData == null)
        {
            heroEquipListData = new List<HeroEquipData>();
        }
        else
        {
            heroEquipListData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                // Exists scans the whole list for every row, so the work grows with the square of
                // the row count. The lambda reads data[i] during the call itself, so it always
                // compares against the current row.
                if (!heroEquipListData.Exists((HeroEquipData Item) => { return Item.ID == data[i].ID; }))
                {
                    heroEquipListData.Add(data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_HeadIconData from the HeadData_C rows keyed by the byte ID, keeping the first row
    /// per id.
    /// </summary>
    private void EndLoadHeadIconData(HeadIconDataType[] data)
    {
        if (m_HeadIconData == null)
        {
            m_HeadIconData = new Dictionary<byte, HeadIconDataType>(data.Length);
        }
        else
        {
            m_HeadIconData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_HeadIconData.ContainsKey(data[i].ID))
                {
                    m_HeadIconData.Add(data[i].ID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Builds m_RandomTable so that a slot's index is a row's ID and its content is that row's
    /// Value. A new array is made on each call, so values from an earlier load do not carry over.
    /// </summary>
    private void EndLoadRandomTable(RandomData[] iData)
    {
        m_RandomTable = new ushort[65536];
        for (int i = 0; i < iData.Length; i++)
        {
            // Plain assignment, so with a repeated ID the last row wins, unlike the dictionary
            // loaders, which keep the first.
            m_RandomTable[iData[i].ID] = iData[i].Value;
        }
    }

    /// <summary>
    /// Rebuilds m_IntensifyData keyed by the lowercase id, keeping the first row per id.
    /// </summary>
    private void EndLoadIntensifyData(IntensifyData[] data)
    {
        if (m_IntensifyData == null)
        {
            m_IntensifyData = new Dictionary<ushort, IntensifyData>(data.Length);
        }
        else
        {
            m_IntensifyData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_IntensifyData.ContainsKey(data[i].id))
                {
                    m_IntensifyData.Add(data[i].id, data[i]);
                }
            }
        }
    }


    /// <summary>
    /// Rebuilds m_GashaponItemData from the HeroBoxData_C rows keyed by the byte ID, keeping the
    /// first row per id.
    /// </summary>
    private void EndLoadGashaponItemData(GashaponItemDataType[] data)
    {
        if (m_GashaponItemData == null)
        {
            m_GashaponItemData = new Dictionary<byte, GashaponItemDataType>(data.Length);
        }
        else
        {
            m_GashaponItemData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_GashaponItemData.ContainsKey(data[i].ID))
                {
                    m_GashaponItemData.Add(data[i].ID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Converts each purify row into a PurifyValue and stores it in m_PurifyValue by ID, keeping
    /// the first per ID. Each row must have at least 148 WashPracticeValue entries. Value becomes a
    /// pool in which each entry's value is repeated Weights times, and Group keeps the 148 values
    /// once each, in order.
    /// </summary>
    private void EndLoadPurifyData(PurifyData[] data)
    {
        if (m_PurifyValue == null)
        {
            m_PurifyValue = new Dictionary<ushort, PurifyValue>();
        }
        else
        {
            m_PurifyValue.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                PurifyValue _Data = new PurifyValue();
                _Data.ID = data[i].Id;
                // The row's Value field is stored as Kind, and the name Value on PurifyValue is
                // reused below for the weighted pool.
                _Data.Kind = data[i].Value;
                _Data.BasisValue = data[i].BasisValue;
                _Data.MaxValue = data[i].MaxValue;
                _Data.Weights = data[i].Weights;
                List<ushort> _TempList = new List<ushort>();
                // Example: entries (Value 10, Weights 3), (Value 20, Weights 1), and all others
                // with Weights 0, give the pool [10, 10, 10, 20]. An entry with Weights 0 adds
                // nothing to the pool but still appears in Group.
                for (int j = 0; j < 148; j++)
                {
                    for (int m = 0; m < data[i].WashPracticeValue[j].Weights; m++)
                    {
                        _TempList.Add(data[i].WashPracticeValue[j].Value);
                    }
                }
                // Group keeps all 148 values by position, whatever their weights, so Group[j]
                // always matches WashPracticeValue[j].Value.
                _Data.Group = new ushort[148];
                for (int j = 0; j < 148; j++)
                {
                    _Data.Group[j] = data[i].WashPracticeValue[j].Value;
                }
                _Data.Value = _TempList.ToArray();
                // A later row with the same ID is built and then dropped, so the first row for
                // each ID wins.
                if (!m_PurifyValue.ContainsKey(_Data.ID))
                {
                    m_PurifyValue.Add(_Data.ID, _Data);
                }
            }
        }
    }


    /// <summary>
    /// Rebuilds m_GashaponKindData from the HeroBox2Data_C rows keyed by the Kind enum rather than
    /// an id, keeping the first row per kind.
    /// </summary>
    private void EndLoadGashaponKindData(GashaponKindDataType[] data)
    {
        if (m_GashaponKindData == null)
        {
            m_GashaponKindData = new Dictionary<EGashaponKind, GashaponKindDataType>(data.Length);
        }
        else
        {
            m_GashaponKindData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_GashaponKindData.ContainsKey(data[i].Kind))
                {
                    m_GashaponKindData.Add(data[i].Kind, data[i]);
                }
            }
        }
    }


    /// <summary>
    /// Rebuilds m_RecallData keyed by ChapterID, keeping the first row per chapter.
    /// </summary>
    private void EndLoadRecallData(RecallData[] data)
    {
        if (m_RecallData == null)
        {
            m_RecallData = new Dictionary<ushort, RecallData>(data.Length);
        }
        else
        {
            m_RecallData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_RecallData.ContainsKey(data[i].ChapterID))
                {
                    m_RecallData.Add(data[i].ChapterID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_StoryData keyed by StoryID, keeping the first row per story.
    /// </summary>
    private void EndLoadStoryData(StoryData[] data)
    {
        if (m_StoryData == null)
        {
            m_StoryData = new Dictionary<ushort, StoryData>(data.Length);
        }
        else
        {
            m_StoryData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_StoryData.ContainsKey(data[i].StoryID))
                {
                    m_StoryData.Add(data[i].StoryID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_SpecialattrData keyed by Id, keeping the first row per id.
    /// </summary>
    private void EndLoadSpecialattrData(SpecialattrData[] data)
    {
        if (m_SpecialattrData == null)
        {
            m_SpecialattrData = new Dictionary<ushort, SpecialattrData>(data.Length);
        }
        else
        {
            m_SpecialattrData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_SpecialattrData.ContainsKey(data[i].Id))
                {
                    m_SpecialattrData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_EnchantingData keyed by the int Id, keeping the first row per id.
    /// </summary>
    private void EndLoadEnchantingData(EnchantingData[] data)
    {
        if (m_EnchantingData == null)
        {
            m_EnchantingData = new Dictionary<int, EnchantingData>(data.Length);
        }
        else
        {
            m_EnchantingData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_EnchantingData.ContainsKey(data[i].Id))
                {
                    m_EnchantingData.Add(data[i].Id, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_RookieGuideData keyed by LessonID, keeping the first row per lesson.
    /// </summary>
    private void EndLoadRookieGuideData(RookieGuideDataType[] data)
    {
        if (m_RookieGuideData == null)
        {
            m_RookieGuideData = new Dictionary<ushort, RookieGuideDataType>(data.Length);
        }
        else
        {
            m_RookieGuideData.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_RookieGuideData.ContainsKey(data[i].LessonID))
                {
                    m_RookieGuideData.Add(data[i].LessonID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds m_DPVPReward from the PVPRewardData_C rows keyed by ID, keeping the first row per
    /// id.
    /// </summary>
    private void EndLoadArenaRewardData(ArenaRewardData[] data)
    {
        if (m_DPVPReward == null)
        {
            m_DPVPReward = new Dictionary<ushort, ArenaRewardData>(data.Length);
        }
        else
        {
            m_DPVPReward.Clear();
        }
        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_DPVPReward.ContainsKey(data[i].ID))
                {
                    m_DPVPReward.Add(data[i].ID, data[i]);
                }
            }
        }
    }

    /// <summary>
    /// Ends with eatCookieData pointing at the parser's own array, in the same way as
    /// EndLoadGuildActivityRewardData.
    /// </summary>
    private void EndLoadEatCookieData(EatCookieData[] data)
    {
        eatCookieData = new EatCookieData[data.Length];
        if (data != null)
        {
            eatCookieData = data;
        }
    }

    /// <summary>
    /// Rebuilds m_TansportData from the TansportData_C rows keyed by Id, keeping the first row per
    /// id.
    /// </summary>
    private void EndLoadTansportData(TransportData[] data)
    {
        if (m_TansportData == null)
        {
            m_TansportData = new Dictionary<ushort, TransportData>(data.Length);
        }
        else
        {
            m_TansportData.Clear();
        }

        if (data != null)
        {
            for (int i = 0; i < data.Length; i++)
            {
                if (!m_TansportData.ContainsKey(data[i].Id))
                {
                    m_TansportData.Add(data[i].Id, data[i]);
                }
            }
        }
    }


    /// <summary>
    /// Overload used for WorldRewardData_C. It fills WorldRewardDataDic by ID, and the dictionary
    /// is never cleared, so repeated calls add to it and keep the earliest row for each ID. Unlike
    /// the WorldData overload, it counts nothing.
    /// </summary>
    private void EndLoadWorld(WorldRewardData[] idata)
    {
        if (WorldRewardDataDic == null)
        {
            WorldRewardDataDic = new Dictionary<ushort, WorldRewardData>();
        }

        if (idata != null)
        {
            for (int i = 0; i < idata.Length; i++)
            {
                if (WorldRewardDataDic.ContainsKey(idata[i].ID))
                {
                    continue;
                }
                WorldRewardDataDic.Add(idata[i].ID, idata[i]);
            }
        }
    }
    #endregion
}
