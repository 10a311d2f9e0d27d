/*
 * Turns serialized game tables into arrays of records by reading fields from a little-endian byte
 * stream in a fixed order. Each Read…Array method wraps the bytes in a MemoryStream and a
 * BinaryReader, takes an Int32 record count, calls the matching per-record reader that many times,
 * and throws if any bytes are left over. Per-record readers fill the referenced record field by
 * field. They hand nested parts to shared helpers such as ReadRewardData, so the whole read must
 * move through the stream in exactly the writer's order. Nothing is kept between calls, and every
 * Read method is static and works only on its arguments.
 */
using System.Xml.Schema;
using System;
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Holds only static decoders. The byte layout each reader expects is defined by nothing but the
/// order and width of its Read calls, so changing any call changes the file format it accepts.
/// </summary>
public class StructReader
{
    /// <summary>
    /// The constructor does nothing; callers use the static methods without an instance.
    /// </summary>
    public StructReader()
    {
    }
    /// <summary>
    /// A LoadingData record is a byte Id, a UInt16 picture and two length-prefixed strings, so it
    /// takes 7 bytes plus the two strings' byte counts. With an empty title and description it is
    /// exactly 7 bytes.
    /// </summary>
    public static void ReadLoadingData(System.IO.BinaryReader br, ref LoadingData sd)
    {
        // BinaryReader reads integers little-endian, so the UInt16 bytes 01 02 give 0x0201, which
        // is 513.
        sd.Id = br.ReadByte();
        sd.picture = br.ReadUInt16();
        // Each string is stored as a UInt16 byte count followed by that many bytes of UTF-16
        // little-endian text. The count is in bytes, not characters, so "Hi" is stored as 4
        // followed by four bytes, and no string can exceed 65535 bytes.
        int len1 = 0;
        len1 = br.ReadUInt16();
        // ReadBytes returns a shorter array instead of throwing when fewer bytes remain, so a
        // string cut off at the end of the data is decoded from whatever is left.
        byte[] arr1 = br.ReadBytes(len1);
        // Encoding.Unicode decodes two bytes per UTF-16 code unit. A zero count yields an empty
        // string, not null.
        sd.title = (System.Text.Encoding.Unicode).GetString(arr1);
        // len1 and arr1 are reused for the second string, and the prefix is read again because
        // each string carries its own count.
        len1 = br.ReadUInt16();
        arr1 = br.ReadBytes(len1);
        sd.description = (System.Text.Encoding.Unicode).GetString(arr1);
    }
    /// <summary>
    /// Decodes a whole LoadingData table. The framing shared by every Read…Array method here is a
    /// four-byte signed count followed by that many records, packed back to back with no padding or
    /// separators.
    /// </summary>
    public static LoadingData[] ReadLoadingDataArray(System.Byte[] tdata)
    {
        LoadingData[] arr;
        // The using blocks dispose the stream and the reader even when a read throws. A null tdata
        // makes the MemoryStream constructor throw ArgumentNullException.
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                // If tdata holds fewer than four bytes, ReadInt32 throws EndOfStreamException, and
                // a negative count makes the array allocation throw OverflowException. For
                // example, the bytes 02 00 00 00 mean two records.
                int len = br.ReadInt32();
                // Each slot starts with its default value, and ReadLoadingData then fills the slot
                // through the ref argument.
                arr = new LoadingData[len];
                for (int i = 0; i < len; ++i)
                {
                    // Records must be read strictly in order, because where a record starts is
                    // known only after the previous one, including its variable-length strings,
                    // has been consumed.
                    ReadLoadingData(br, ref arr[i]);
                }
                // The leftover check ties the count and the layout together. Suppose the data
                // holds two 7-byte records after the count, 18 bytes in all, but the count says 1:
                // the position stops at 11 of 18 and the method throws instead of dropping the
                // rest.
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    // The plain Exception names only the table, so a caller that catches it learns
                    // which table failed but not at which record.
                    throw new System.Exception("read LoadingData error");
                }
            }
        }
        // The array is returned only after the leftover check has passed, so a caller never
        // receives a partly matched table.
        return arr;
    }
    /// <summary>
    /// A UseTextData record is a UInt32 idx followed by one length-prefixed UTF-16 string, so it
    /// takes 6 bytes plus the string's byte count.
    /// </summary>
    public static void ReadUseTextData(System.IO.BinaryReader br, ref UseTextData sd)
    {
        // idx is a four-byte UInt32, unlike the byte or UInt16 Id that starts most records here.
        sd.idx = br.ReadUInt32();
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        sd.text = (System.Text.Encoding.Unicode).GetString(arr1);
    }
    /// <summary>
    /// Uses the same count, loop and leftover check as ReadLoadingDataArray, applied to UseTextData
    /// records.
    /// </summary>
    public static UseTextData[] ReadUseTextDataArray(System.Byte[] tdata)
    {
        UseTextData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new UseTextData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadUseTextData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read UseTextData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A StageData record has no strings, so its size is fixed at 212 bytes. In order: 31 bytes of
    /// scalars, three 5-byte FriendOfWar entries, 17 more bytes of scalars, 18 bytes of bonus
    /// rewards, 27 bytes of shared treasure rewards, 80 bytes of StageTresure pairs and 24 trailing
    /// bytes.
    /// </summary>
    public static void ReadStageData(System.IO.BinaryReader br, ref StageData sd)
    {
        sd.m_ID = br.ReadUInt16();
        sd.m_Name = br.ReadUInt32();
        sd.m_StageBranchId = br.ReadUInt16();
        // Single-byte fields such as m_StageType and m_Area hold 0 to 255. Reading one of them
        // with a wider call would shift every later field of this stage and all following stages.
        sd.m_StageType = br.ReadByte();
        sd.m_Area = br.ReadByte();
        sd.m_StagePreface = br.ReadByte();
        sd.m_HardLevel = br.ReadByte();
        sd.m_PosX = br.ReadUInt16();
        sd.m_PosY = br.ReadUInt16();
        sd.m_StageTypeToBigorSmall = br.ReadByte();
        sd.m_StageSign = br.ReadUInt16();
        sd.m_PreposStageSignOne = br.ReadUInt16();
        sd.m_PreposStageSignTwo = br.ReadUInt16();
        sd.m_StageSignCount = br.ReadUInt16();
        sd.m_WhatNumberIsBigStage = br.ReadByte();
        sd.m_ChallengCount = br.ReadByte();
        sd.m_StorySummary = br.ReadUInt32();
        // The three FriendOfWar entries go through ReadFriendOfWar. Each is a UInt16 id plus a
        // 3-byte AttributeEffect, so this block always consumes 15 bytes.
        sd.m_ArrayFriendOfWar = new FriendOfWar[3];
        for (System.UInt32 i1 = 0; i1 < 3; i1++)
        {
            StructReader.ReadFriendOfWar(br, ref sd.m_ArrayFriendOfWar[i1]);
        }
        sd.m_StageLevel = br.ReadUInt16();
        sd.m_LevelOfEnter = br.ReadUInt16();
        sd.m_Energy = br.ReadUInt16();
        sd.m_LimitTime = br.ReadUInt16();
        sd.m_FirstPresentType = br.ReadByte();
        sd.m_FirstPresentId = br.ReadUInt32();
        sd.m_FirstPresentValue = br.ReadUInt32();
        // Bonus and shared treasure rewards both use ReadRewardData at 9 bytes each. Bonus is read
        // first, and swapping the two loops would mislabel the rewards without changing the byte
        // count.
        sd.m_BonusRewardData = new RewardData[2];
        for (System.UInt32 i1 = 0; i1 < 2; i1++)
        {
            StructReader.ReadRewardData(br, ref sd.m_BonusRewardData[i1]);
        }
        sd.m_ArrayShareTresure = new RewardData[3];
        for (System.UInt32 i1 = 0; i1 < 3; i1++)
        {
            StructReader.ReadRewardData(br, ref sd.m_ArrayShareTresure[i1]);
        }
        // Ten StageTresure entries of two UInt32 values each take 80 bytes, and the array length
        // is fixed at ten whatever the data holds.
        sd.m_ArrayTresureInfo = new StageTresure[10];
        for (System.UInt32 i1 = 0; i1 < 10; i1++)
        {
            StructReader.ReadStageTresure(br, ref sd.m_ArrayTresureInfo[i1]);
        }
        sd.m_DeathFlag = br.ReadByte();
        sd.m_LoadingTip = br.ReadUInt32();
        sd.m_AdviceLevel = br.ReadUInt32();
        sd.m_PkSetting = br.ReadByte();
        sd.m_expertSetting = br.ReadByte();
        sd.m_InternalHanggingSetting = br.ReadByte();
        sd.m_MaxDistantOfClose = br.ReadByte();
        sd.m_BattleUIInfo = br.ReadByte();
        // m_BUFF, m_BossTextrue and m_DialogueID are UInt16 values read back to back after the
        // single-byte settings.
        sd.m_BUFF = br.ReadUInt16();
        sd.m_BossTextrue = br.ReadUInt16();
        sd.m_DialogueID = br.ReadUInt16();
        sd.m_TroopHealthPoints = br.ReadUInt32();
    }
    /// <summary>
    /// Because StageData records are fixed size, a valid table is exactly 4 + 212 × count bytes;
    /// two stages make 428 bytes.
    /// </summary>
    public static StageData[] ReadStageDataArray(System.Byte[] tdata)
    {
        StageData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new StageData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadStageData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read StageData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A TownPuzzleRewardData record is a byte Id followed by three AchieveRewardData pairs of
    /// UInt16 values, 13 bytes per record.
    /// </summary>
    public static void ReadTownPuzzleRewardData(System.IO.BinaryReader br, ref TownPuzzleRewardData sd)
    {
        sd.Id = br.ReadByte();
        // The element type is the nested TownPuzzleRewardData.AchieveRewardData, so
        // ReadAchieveRewardData takes a ref to that nested type.
        sd.reward = new TownPuzzleRewardData.AchieveRewardData[3];
        for (System.UInt32 i1 = 0; i1 < 3; i1++)
        {
            StructReader.ReadAchieveRewardData(br, ref sd.reward[i1]);
        }
    }
    public static TownPuzzleRewardData[] ReadTownPuzzleRewardDataArray(System.Byte[] tdata)
    {
        TownPuzzleRewardData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new TownPuzzleRewardData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadTownPuzzleRewardData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read TownPuzzleRewardData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An NpcStageData record is 34 fixed bytes, and six of its fields are single bytes cast to
    /// enum types.
    /// </summary>
    public static void ReadNpcStageData(System.IO.BinaryReader br, ref NpcStageData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.npcId = br.ReadUInt16();
        sd.name = br.ReadUInt32();
        sd.title = br.ReadUInt32();
        // Casting a byte to an enum keeps any value from 0 to 255 without checking that it names a
        // defined member, so unknown codes pass through unchanged.
        sd.rank = (ENpcRank)br.ReadByte();
        sd.rankAdd = (ERankAdd)br.ReadByte();
        sd.levelCorrection = br.ReadUInt16();
        sd.mode = (ENpcMode)br.ReadByte();
        sd.appearMissionId = br.ReadUInt16();
        // Appear and disappear conditions each take a UInt16 mission id followed by a one-byte
        // EMissionState.
        sd.appearMissionState = (EMissionState)br.ReadByte();
        sd.disappearMissionId = br.ReadUInt16();
        sd.disappearMissionState = (EMissionState)br.ReadByte();
        sd.faction = br.ReadByte();
        sd.distributionRange = br.ReadUInt16();
        sd.distributionCount = br.ReadUInt16();
        sd.hpBarCount = br.ReadByte();
        // Clearance is one more byte cast to an enum, EKILLALL, read just before the four-byte
        // hpAlert that ends the record.
        sd.Clearance = (EKILLALL)br.ReadByte();
        sd.hpAlert = br.ReadUInt32();
    }
    /// <summary>
    /// NpcStageData tables are a fixed 4 + 34 × count bytes long.
    /// </summary>
    public static NpcStageData[] ReadNpcStageDataArray(System.Byte[] tdata)
    {
        NpcStageData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new NpcStageData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadNpcStageData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read NpcStageData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A DialogData record is 19 bytes. m_NextDialog is read as a plain UInt16, and nothing in this
    /// reader follows or checks it.
    /// </summary>
    public static void ReadDialogData(System.IO.BinaryReader br, ref DialogData sd)
    {
        sd.m_ID = br.ReadUInt16();
        // m_Caller is a single byte cast to EPortrait, with no range check.
        sd.m_Caller = (EPortrait)br.ReadByte();
        sd.m_NpcDataID = br.ReadUInt16();
        sd.m_Name = br.ReadUInt32();
        sd.m_Color = br.ReadByte();
        sd.m_Content = br.ReadUInt32();
        sd.m_NextDialog = br.ReadUInt16();
        sd.m_AudioID = br.ReadUInt16();
        sd.m_ClearModel = br.ReadByte();
    }
    /// <summary>
    /// Decodes a DialogData table of 4 + 19 × count bytes.
    /// </summary>
    public static DialogData[] ReadDialogDataArray(System.Byte[] tdata)
    {
        DialogData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new DialogData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadDialogData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read DialogData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A MissionData record is 40 fixed bytes followed by one length-prefixed icon string, so it
    /// takes 42 bytes plus the string's byte count.
    /// </summary>
    public static void ReadMissionData(System.IO.BinaryReader br, ref MissionData sd)
    {
        sd.Id = br.ReadUInt16();
        // Seitch and Type are raw bytes, while Sort and Condition further down are bytes cast to
        // enums.
        sd.Seitch = br.ReadByte();
        sd.Type = br.ReadByte();
        sd.Name = br.ReadUInt32();
        sd.Explanation = br.ReadUInt32();
        sd.Sort = (EMissionSort)br.ReadByte();
        sd.Reset = br.ReadByte();
        sd.FlagId = br.ReadUInt16();
        sd.Condition = (EMissionType)br.ReadByte();
        // Parametric always has three UInt32 entries, 12 bytes in all, read in index order.
        sd.Parametric = new System.UInt32[3];
        for (System.UInt32 i1 = 0; i1 < 3; i1++)
        {
            sd.Parametric[i1] = br.ReadUInt32();
        }
        // The single Reward is read into the field through a ref and consumes 9 bytes: one kind
        // byte and two UInt32 parameters.
        StructReader.ReadRewardData(br, ref sd.Reward);
        sd.Fraction = br.ReadByte();
        sd.GoUI = br.ReadByte();
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        // The icon string is the last field, so its byte count decides where the next mission
        // record begins.
        sd.ICon = (System.Text.Encoding.Unicode).GetString(arr1);
    }
    public static MissionData[] ReadMissionDataArray(System.Byte[] tdata)
    {
        MissionData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new MissionData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadMissionData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read MissionData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A RandomNameData record is two one-byte fields and five length-prefixed strings, 12 bytes
    /// when every string is empty.
    /// </summary>
    public static void ReadRandomNameData(System.IO.BinaryReader br, ref RandomNameData sd)
    {
        sd.groupIndex = br.ReadByte();
        // ReadBoolean reads one byte and treats any nonzero value as true.
        sd.combineName = br.ReadBoolean();
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        // The five strings are read in a fixed order. Swapping two of them here would assign text
        // to the wrong field without changing the byte count, so the leftover check would not
        // notice.
        sd.lastName = (System.Text.Encoding.Unicode).GetString(arr1);
        len1 = br.ReadUInt16();
        arr1 = br.ReadBytes(len1);
        sd.firstNameBoySingle = (System.Text.Encoding.Unicode).GetString(arr1);
        len1 = br.ReadUInt16();
        arr1 = br.ReadBytes(len1);
        sd.firstNameGirlSingle = (System.Text.Encoding.Unicode).GetString(arr1);
        len1 = br.ReadUInt16();
        arr1 = br.ReadBytes(len1);
        sd.firstNameBoyDouble = (System.Text.Encoding.Unicode).GetString(arr1);
        len1 = br.ReadUInt16();
        arr1 = br.ReadBytes(len1);
        sd.firstNameGirlDouble = (System.Text.Encoding.Unicode).GetString(arr1);
    }
    public static RandomNameData[] ReadRandomNameDataArray(System.Byte[] tdata)
    {
        RandomNameData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new RandomNameData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadRandomNameData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read RandomNameData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An EmojiData record is a UInt16 Id plus one length-prefixed name, so an emoji named "ab"
    /// takes 2 + 2 + 4 = 8 bytes.
    /// </summary>
    public static void ReadEmojiData(System.IO.BinaryReader br, ref EmojiData sd)
    {
        sd.Id = br.ReadUInt16();
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        sd.name = (System.Text.Encoding.Unicode).GetString(arr1);
    }
    /// <summary>
    /// Uses the same framing and leftover check as every other table reader, with variable-size
    /// EmojiData records.
    /// </summary>
    public static EmojiData[] ReadEmojiDataArray(System.Byte[] tdata)
    {
        EmojiData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new EmojiData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadEmojiData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read EmojiData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An ItemData record is a fixed 94 bytes. In order: 28 bytes of header fields, five 6-byte
    /// ItemEffectData entries, 16 bytes of upgrade and flag fields, and ten UInt16 tip values.
    /// </summary>
    public static void ReadItemData(System.IO.BinaryReader br, ref ItemData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.name = br.ReadUInt32();
        // available is read with ReadBoolean, so any nonzero byte marks the item available.
        sd.available = br.ReadBoolean();
        sd.kind = (EItem)br.ReadByte();
        sd.icon = br.ReadUInt16();
        sd.modelType = br.ReadByte();
        sd.stackLimit = br.ReadUInt16();
        sd.outValueStrengthenID = br.ReadUInt16();
        sd.SpecialWeaponsID = br.ReadUInt16();
        sd.inValueStrengthenID = br.ReadUInt16();
        sd.NullID = br.ReadUInt16();
        // price is a four-byte UInt32, wider than the UInt16 ids around it.
        sd.price = br.ReadUInt32();
        sd.tradeSearchType = br.ReadByte();
        sd.color = (EItemColor)br.ReadByte();
        sd.rareWord = br.ReadByte();
        // All five ItemEffectData entries are read every time, each as three UInt16 values,
        // whatever those values are.
        sd.effects = new ItemEffectData[5];
        for (System.UInt32 i1 = 0; i1 < 5; i1++)
        {
            StructReader.ReadItemEffectData(br, ref sd.effects[i1]);
        }
        sd.enchantKind = br.ReadUInt16();
        sd.enchantValueID = br.ReadUInt16();
        sd.equipUpgradeItem = br.ReadUInt16();
        sd.equipNextLevelItem = br.ReadUInt16();
        sd.equipMergeID = br.ReadUInt16();
        sd.limitFlag = br.ReadByte();
        sd.shine = br.ReadBoolean();
        sd.description = br.ReadUInt32();
        // tip is a fixed ten-element ushort array, 20 bytes, and it ends the record.
        sd.tip = new ushort[10];
        for (System.UInt32 i1 = 0; i1 < 10; i1++)
        {
            sd.tip[i1] = br.ReadUInt16();
        }
    }
    /// <summary>
    /// ItemData tables are a fixed 4 + 94 × count bytes.
    /// </summary>
    public static ItemData[] ReadItemDataArray(System.Byte[] tdata)
    {
        ItemData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new ItemData[len];
                for (int i = 0; i < len; ++i)
                {
                    // Only this reader stores a new ItemData in each slot before filling it. If
                    // ItemData is a reference type, the slot would otherwise be null and the first
                    // field assignment in ReadItemData would throw NullReferenceException.
                    arr[i] = new ItemData();
                    ReadItemData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read ItemData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A LuckyBagData record is 9 bytes of header followed by twenty 9-byte RewardData entries, 189
    /// bytes in all.
    /// </summary>
    public static void ReadLuckyBagData(System.IO.BinaryReader br, ref LuckyBagData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.name = br.ReadUInt32();
        sd.available = br.ReadBoolean();
        sd.kind = (ELuckyBag)br.ReadByte();
        sd.broadcastIndex = br.ReadByte();
        // The reward list is always twenty entries long; the array length does not depend on how
        // many entries carry data.
        sd.rewards = new RewardData[20];
        for (System.UInt32 i1 = 0; i1 < 20; i1++)
        {
            StructReader.ReadRewardData(br, ref sd.rewards[i1]);
        }
    }
    /// <summary>
    /// A table of three lucky bags is 4 + 3 × 189 = 571 bytes.
    /// </summary>
    public static LuckyBagData[] ReadLuckyBagDataArray(System.Byte[] tdata)
    {
        LuckyBagData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new LuckyBagData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadLuckyBagData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read LuckyBagData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An LVData record is 20 bytes: a UInt16 level, two UInt32 experience values, three UInt16
    /// maxima and a UInt32 m_NewFeatures.
    /// </summary>
    public static void ReadLVData(System.IO.BinaryReader br, ref LVData sd)
    {
        sd.m_Level = br.ReadUInt16();
        sd.m_RequireExp = br.ReadUInt32();
        sd.m_KnightExp = br.ReadUInt32();
        sd.m_PhysicalMAX = br.ReadUInt16();
        sd.m_EnergyMAX = br.ReadUInt16();
        sd.m_FriendsMAX = br.ReadUInt16();
        sd.m_NewFeatures = br.ReadUInt32();
    }
    /// <summary>
    /// A table holding three levels is 4 + 3 × 20 = 64 bytes; with 65 bytes, the leftover check
    /// throws.
    /// </summary>
    public static LVData[] ReadLVDataArray(System.Byte[] tdata)
    {
        LVData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new LVData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadLVData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read LVData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A GemData record is 28 bytes. Every field is a UInt16 except needMoney, a UInt32 that sits
    /// between nextId and needGemId.
    /// </summary>
    public static void ReadGemData(System.IO.BinaryReader br, ref GemData sd)
    {
        sd.index = br.ReadUInt16();
        sd.id = br.ReadUInt16();
        sd.effectId1 = br.ReadUInt16();
        sd.value1 = br.ReadUInt16();
        sd.effectId2 = br.ReadUInt16();
        sd.value2 = br.ReadUInt16();
        sd.nextId = br.ReadUInt16();
        sd.needMoney = br.ReadUInt32();
        sd.needGemId = br.ReadUInt16();
        sd.needGemValue = br.ReadUInt16();
        sd.needSpecialId = br.ReadUInt16();
        sd.needSpecialValue = br.ReadUInt16();
        sd.lvPicture = br.ReadUInt16();
    }
    /// <summary>
    /// GemData tables are 4 + 28 × count bytes long.
    /// </summary>
    public static GemData[] ReadGemDataArray(System.Byte[] tdata)
    {
        GemData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new GemData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadGemData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read GemData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A UISellData record is 11 bytes, and price is its only signed field, read as a four-byte
    /// Int32.
    /// </summary>
    public static void ReadUISellData(System.IO.BinaryReader br, ref UISellData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.available = br.ReadBoolean();
        sd.currency = (ECurrency)br.ReadByte();
        // Because price is signed, data can carry negative prices, and this reader passes them
        // through unchanged.
        sd.price = br.ReadInt32();
        sd.formulaId = br.ReadUInt16();
        sd.buyLimit = br.ReadByte();
    }
    /// <summary>
    /// A UISellData table with one entry is 15 bytes.
    /// </summary>
    public static UISellData[] ReadUISellDataArray(System.Byte[] tdata)
    {
        UISellData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new UISellData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadUISellData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read UISellData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A FormulaData record is 13 bytes: a UInt16 Id, a byte formulaNo, then five UInt16 operands A
    /// to E read in that order.
    /// </summary>
    public static void ReadFormulaData(System.IO.BinaryReader br, ref FormulaData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.formulaNo = br.ReadByte();
        sd.A = br.ReadUInt16();
        sd.B = br.ReadUInt16();
        sd.C = br.ReadUInt16();
        sd.D = br.ReadUInt16();
        sd.E = br.ReadUInt16();
    }
    /// <summary>
    /// FormulaData tables are 4 + 13 × count bytes.
    /// </summary>
    public static FormulaData[] ReadFormulaDataArray(System.Byte[] tdata)
    {
        FormulaData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new FormulaData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadFormulaData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read FormulaData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A MallData record is a fixed 59 bytes, including two eight-byte doubles for startTime and
    /// endTime.
    /// </summary>
    public static void ReadMallData(System.IO.BinaryReader br, ref MallData sd)
    {
        sd.id = br.ReadUInt16();
        // open and kind are raw bytes here, not booleans or enums, so any value from 0 to 255 is
        // kept.
        sd.open = br.ReadByte();
        sd.kind = br.ReadByte();
        sd.itemId = br.ReadUInt32();
        sd.itemNum = br.ReadUInt32();
        sd.storeTypeStr = br.ReadByte();
        sd.sortOrder = br.ReadUInt16();
        sd.itemTag = br.ReadByte();
        sd.limitedType = br.ReadByte();
        sd.limitedTimes = br.ReadUInt16();
        sd.limitDayBuyFlag = br.ReadUInt16();
        sd.buyLimitType = br.ReadByte();
        sd.buyLimitLevel = br.ReadByte();
        sd.costType = br.ReadByte();
        sd.anotherItemId = br.ReadUInt32();
        sd.originPrice = br.ReadUInt32();
        sd.discountPrice = br.ReadUInt32();
        sd.monthCardPrice = br.ReadUInt32();
        sd.saleType = br.ReadByte();
        // ReadDouble reads an IEEE 754 double in little-endian byte order, and the value is stored
        // unchanged, with no conversion to a date here.
        sd.startTime = br.ReadDouble();
        sd.endTime = br.ReadDouble();
        sd.showCount = br.ReadByte();
        sd.SaleCycleDay = br.ReadByte();
    }
    /// <summary>
    /// MallData tables are 4 + 59 × count bytes.
    /// </summary>
    public static MallData[] ReadMallDataArray(System.Byte[] tdata)
    {
        MallData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new MallData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadMallData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read MallData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A MallEventData record is a fixed 75 bytes, including six 4-byte welfare entries and two
    /// doubles.
    /// </summary>
    public static void ReadMallEventData(System.IO.BinaryReader br, ref MallEventData sd)
    {
        sd.Id = br.ReadUInt16();
        // Open uses ReadBoolean, while the similarly named open in MallData is a raw byte.
        sd.Open = br.ReadBoolean();
        sd.MainKind = br.ReadByte();
        sd.Days = br.ReadByte();
        sd.TargetKind = br.ReadByte();
        sd.TargetNum = br.ReadUInt32();
        // The welfare entries are filled inline rather than through a helper, six slots of two
        // UInt16 values each.
        sd.welfaredata = new WelfareData[6];
        for (System.UInt32 i1 = 0; i1 < 6; i1++)
        {
            // Within each slot Item_ID is read before Item_Count, so the bytes are six interleaved
            // pairs, not two runs of six.
            sd.welfaredata[i1].Item_ID = br.ReadUInt16();
            sd.welfaredata[i1].Item_Count = br.ReadUInt16();
        }
        sd.TagKind = br.ReadUInt16();
        sd.TagID = br.ReadUInt16();
        sd.StartTime = br.ReadDouble();
        sd.EndTime = br.ReadDouble();
        // Five UInt32 title fields follow in numbered order, 20 bytes, before the one-byte
        // ServerID that ends the record.
        sd.TitleID_Str1 = br.ReadUInt32();
        sd.TitleID_Str2 = br.ReadUInt32();
        sd.TitleID_Str3 = br.ReadUInt32();
        sd.TitleID_Str4 = br.ReadUInt32();
        sd.TitleID_Str5 = br.ReadUInt32();
        sd.ServerID = br.ReadByte();
    }
    /// <summary>
    /// MallEventData tables are 4 + 75 × count bytes.
    /// </summary>
    public static MallEventData[] ReadMallEventDataArray(System.Byte[] tdata)
    {
        MallEventData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new MallEventData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadMallEventData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read MallEventData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An ActivityData record is 89 fixed bytes followed by a length-prefixed PicID string, so it
    /// is 91 bytes when PicID is empty.
    /// </summary>
    public static void ReadActivityData(System.IO.BinaryReader br, ref ActivityData sd)
    {
        // Id is a single byte here, so this table can tell at most 256 ids apart.
        sd.Id = br.ReadByte();
        sd.available = br.ReadByte();
        sd.name = br.ReadUInt32();
        sd.activityKind = (EActivityTag)br.ReadByte();
        sd.requireLv = br.ReadUInt16();
        sd.timesLimit = br.ReadByte();
        sd.UiSellId = br.ReadUInt16();
        sd.leaderboardId = br.ReadByte();
        sd.ShowInfo = br.ReadUInt32();
        // ActivityNeed is a single 9-byte RewardData, read into the field before the five UInt16
        // parameters.
        StructReader.ReadRewardData(br, ref sd.ActivityNeed);
        sd.parameter = new ushort[5];
        for (System.UInt32 i1 = 0; i1 < 5; i1++)
        {
            sd.parameter[i1] = br.ReadUInt16();
        }
        sd.startDays = br.ReadByte();
        sd.durationDays = br.ReadByte();
        // The week flag is one byte, read through ReadWeekFlag into the weekFlag field.
        StructReader.ReadWeekFlag(br, ref sd.weekFlag);
        // The start and end stamps are five single bytes each. They are stored as read and are not
        // validated or combined into a date.
        sd.startYear = br.ReadByte();
        sd.startMonth = br.ReadByte();
        sd.startDay = br.ReadByte();
        sd.startHour = br.ReadByte();
        sd.startMinute = br.ReadByte();
        sd.endYear = br.ReadByte();
        sd.endMonth = br.ReadByte();
        sd.endDay = br.ReadByte();
        sd.endHour = br.ReadByte();
        sd.endMinute = br.ReadByte();
        sd.descriptionText = br.ReadUInt32();
        // Four rewards of 9 bytes each, 36 bytes in all, come before the trailing PicID string.
        sd.rewards = new RewardData[4];
        for (System.UInt32 i1 = 0; i1 < 4; i1++)
        {
            StructReader.ReadRewardData(br, ref sd.rewards[i1]);
        }
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        sd.PicID = (System.Text.Encoding.Unicode).GetString(arr1);
    }
    public static ActivityData[] ReadActivityDataArray(System.Byte[] tdata)
    {
        ActivityData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new ActivityData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadActivityData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read ActivityData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An AchievementData2 record has its string in the middle: 11 bytes, the PicStr string, then
    /// 57 bytes, so it takes 70 bytes plus the string's byte count.
    /// </summary>
    public static void ReadAchievementData2(System.IO.BinaryReader br, ref AchievementData2 sd)
    {
        sd.Id = br.ReadUInt16();
        sd.Seitch = br.ReadByte();
        // Hide follows the same rule as ReadBoolean: zero is false and any other byte is true.
        sd.Hide = br.ReadByte() == 0 ? false : true;
        // ETab is a byte cast to the nested UIFeats.ETab enum, with no range check.
        sd.ETab = (UIFeats.ETab)br.ReadByte();
        sd.ChildTab = br.ReadByte();
        sd.ChildTabID = br.ReadUInt32();
        sd.Leve = br.ReadByte();
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        // PicStr sits in the middle of the record, so a wrong prefix shifts every later field of
        // this record and all following records.
        sd.PicStr = (System.Text.Encoding.Unicode).GetString(arr1);
        sd.PicId = br.ReadUInt32();
        sd.Explanation = br.ReadUInt32();
        sd.Condition = (EAchievementkind)br.ReadByte();
        // ConditionParamete always holds four UInt32 values, 16 bytes, whichever Condition kind
        // precedes it.
        sd.ConditionParamete = new System.UInt32[4];
        for (System.UInt32 i1 = 0; i1 < 4; i1++)
        {
            sd.ConditionParamete[i1] = br.ReadUInt32();
        }
        sd.UILinkID = br.ReadByte();
        sd.CompleteMark = br.ReadUInt16();
        sd.AwardMark = br.ReadUInt16();
        sd.Reward = new RewardData[3];
        for (System.UInt32 i1 = 0; i1 < 3; i1++)
        {
            StructReader.ReadRewardData(br, ref sd.Reward[i1]);
        }
    }
    /// <summary>
    /// Decodes the AchievementData2 table with the usual count, loop and leftover check.
    /// </summary>
    public static AchievementData2[] ReadAchievementDataArray2(System.Byte[] tdata)
    {
        AchievementData2[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new AchievementData2[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadAchievementData2(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    // The message reads "read AchievementData error", so a log search for
                    // AchievementData2 will not match it.
                    throw new System.Exception("read AchievementData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An AnimatorData record is 44 bytes: a UInt16 Id, a UInt16 approachTime and ten
    /// AttackTimeData pairs.
    /// </summary>
    public static void ReadAnimatorData(System.IO.BinaryReader br, ref AnimatorData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.approachTime = br.ReadUInt16();
        sd.attackTime = new AnimatorData.AttackTimeData[10];
        for (System.UInt32 i1 = 0; i1 < 10; i1++)
        {
            StructReader.ReadAttackTimeData(br, ref sd.attackTime[i1]);
        }
    }
    /// <summary>
    /// AnimatorData tables are 4 + 44 × count bytes.
    /// </summary>
    public static AnimatorData[] ReadAnimatorDataArray(System.Byte[] tdata)
    {
        AnimatorData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new AnimatorData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadAnimatorData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read AnimatorData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A TutorialData record is 19 bytes: a byte ID, a byte Kind cast to ETutorialKind, a UInt32
    /// Name, a one-byte IsOpen and three UInt32 content fields.
    /// </summary>
    public static void ReadTutorialData(System.IO.BinaryReader br, ref TutorialData sd)
    {
        sd.ID = br.ReadByte();
        sd.Kind = (ETutorialKind)br.ReadByte();
        sd.Name = br.ReadUInt32();
        sd.IsOpen = br.ReadBoolean();
        sd.Content_Terms = br.ReadUInt32();
        sd.Content_Award = br.ReadUInt32();
        sd.Content = br.ReadUInt32();
    }
    /// <summary>
    /// A table with no tutorials is just the four bytes of a zero count, and it returns an empty
    /// array.
    /// </summary>
    public static TutorialData[] ReadTutorialDataArray(System.Byte[] tdata)
    {
        TutorialData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new TutorialData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadTutorialData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read TutorialData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A VipData record is a fixed 69 bytes. Most counters are single bytes, so each holds 0 to
    /// 255.
    /// </summary>
    public static void ReadVipData(System.IO.BinaryReader br, ref VipData sd)
    {
        sd.Id = br.ReadByte();
        // require is a UInt32, read right after the one-byte Id.
        sd.require = br.ReadUInt32();
        sd.freeGiftID = br.ReadUInt16();
        sd.buyGiftID = br.ReadUInt16();
        sd.buyGiftPrice = br.ReadUInt16();
        sd.buyWLFlagCount = br.ReadByte();
        sd.buyEnergyCount = br.ReadByte();
        sd.buyCoinCount = br.ReadByte();
        sd.freeTicketNum = br.ReadByte();
        sd.PVPExtraCount = br.ReadByte();
        sd.freeRefineCount = br.ReadByte();
        sd.freeEnchantCount = br.ReadByte();
        sd.resetMissionCount = br.ReadByte();
        sd.refreshSecretShopCount = br.ReadByte();
        sd.keep = br.ReadByte();
        // eventExtraCount always reads 34 bytes, one per slot, whatever their values.
        sd.eventExtraCount = new byte[34];
        for (System.UInt32 i1 = 0; i1 < 34; i1++)
        {
            sd.eventExtraCount[i1] = br.ReadByte();
        }
        sd.buyCoinBaseValue = br.ReadUInt16();
        sd.buyCoinMaxValue = br.ReadUInt16();
        sd.buyCoinRate = br.ReadByte();
        sd.missionRefreshCount = br.ReadByte();
        sd.secretShopExtraItem = br.ReadByte();
        sd.GuildActivitySalaryAddtion = br.ReadByte();
        // flag is two raw bytes read one at a time, and the UInt32 description then ends the
        // record.
        sd.flag = new byte[2];
        for (System.UInt32 i1 = 0; i1 < 2; i1++)
        {
            sd.flag[i1] = br.ReadByte();
        }
        sd.description = br.ReadUInt32();
    }
    /// <summary>
    /// VipData tables are 4 + 69 × count bytes.
    /// </summary>
    public static VipData[] ReadVipDataArray(System.Byte[] tdata)
    {
        VipData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new VipData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadVipData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read VipData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A LeaderboardData record is 31 bytes: three single bytes, three UInt32 text fields and two
    /// eight-byte doubles.
    /// </summary>
    public static void ReadLeaderboardData(System.IO.BinaryReader br, ref LeaderboardData sd)
    {
        sd.Id = br.ReadByte();
        sd.group = br.ReadByte();
        sd.RankKind = br.ReadByte();
        sd.RankName = br.ReadUInt32();
        sd.RankInfo = br.ReadUInt32();
        sd.ValueInfo = br.ReadUInt32();
        sd.StartTime = br.ReadDouble();
        sd.EndTime = br.ReadDouble();
    }
    /// <summary>
    /// LeaderboardData tables are 4 + 31 × count bytes.
    /// </summary>
    public static LeaderboardData[] ReadLeaderboardDataArray(System.Byte[] tdata)
    {
        LeaderboardData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new LeaderboardData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadLeaderboardData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read LeaderboardData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A LoginRewareData record is 43 bytes. Its rewardData is one 9-byte RewardData read into the
    /// field between days and vipLevel.
    /// </summary>
    public static void ReadLoginRewareData(System.IO.BinaryReader br, ref LoginRewareData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.kind = (ELoginreward)br.ReadByte();
        sd.activityId = br.ReadUInt32();
        sd.activityTab = br.ReadUInt32();
        sd.activityHint = br.ReadUInt32();
        sd.startTime = br.ReadDouble();
        sd.endTime = br.ReadDouble();
        sd.days = br.ReadUInt16();
        StructReader.ReadRewardData(br, ref sd.rewardData);
        sd.vipLevel = br.ReadByte();
    }
    /// <summary>
    /// LoginRewareData tables are 4 + 43 × count bytes.
    /// </summary>
    public static LoginRewareData[] ReadLoginRewareDataArray(System.Byte[] tdata)
    {
        LoginRewareData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new LoginRewareData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadLoginRewareData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read LoginRewareData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An IllegalNameData record is a UInt16 Id and one length-prefixed Text string, so an entry
    /// holding "ab" takes 2 + 2 + 4 = 8 bytes.
    /// </summary>
    public static void ReadIllegalNameData(System.IO.BinaryReader br, ref IllegalNameData sd)
    {
        sd.Id = br.ReadUInt16();
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        sd.Text = (System.Text.Encoding.Unicode).GetString(arr1);
    }
    public static IllegalNameData[] ReadIllegalNameDataArray(System.Byte[] tdata)
    {
        IllegalNameData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new IllegalNameData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadIllegalNameData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read IllegalNameData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An OrganizeData record is 12 bytes and has no Id field; GuildLv is its first value.
    /// </summary>
    public static void ReadOrganizeData(System.IO.BinaryReader br, ref OrganizeData sd)
    {
        sd.GuildLv = br.ReadUInt16();
        sd.GuildDevelope = br.ReadUInt32();
        sd.GuildSecBossNum = br.ReadByte();
        sd.GuildMemberNum = br.ReadByte();
        sd.buschNum = br.ReadByte();
        sd.buschMaxNum = br.ReadByte();
        // ActivityOpen is two raw bytes read one at a time, and they end the record.
        sd.ActivityOpen = new byte[2];
        for (System.UInt32 i1 = 0; i1 < 2; i1++)
        {
            sd.ActivityOpen[i1] = br.ReadByte();
        }
    }
    /// <summary>
    /// OrganizeData tables are 4 + 12 × count bytes.
    /// </summary>
    public static OrganizeData[] ReadOrganizeDataArray(System.Byte[] tdata)
    {
        OrganizeData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new OrganizeData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadOrganizeData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read OrganizeData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An LVUpData record is 62 bytes: a UInt16 level, a UInt32 levelStarStr, then three UInt32
    /// arrays of six, four and four entries read in that order.
    /// </summary>
    public static void ReadLVUpData(System.IO.BinaryReader br, ref LVUpData sd)
    {
        sd.level = br.ReadUInt16();
        sd.levelStarStr = br.ReadUInt32();
        sd.countUp = new System.UInt32[6];
        for (System.UInt32 i1 = 0; i1 < 6; i1++)
        {
            sd.countUp[i1] = br.ReadUInt32();
        }
        // nextLvOpen is read before curLvOpen. Both have four entries, so swapping them would go
        // unnoticed by the leftover check.
        sd.nextLvOpen = new System.UInt32[4];
        for (System.UInt32 i1 = 0; i1 < 4; i1++)
        {
            sd.nextLvOpen[i1] = br.ReadUInt32();
        }
        sd.curLvOpen = new System.UInt32[4];
        for (System.UInt32 i1 = 0; i1 < 4; i1++)
        {
            sd.curLvOpen[i1] = br.ReadUInt32();
        }
    }
    /// <summary>
    /// LVUpData tables are 4 + 62 × count bytes.
    /// </summary>
    public static LVUpData[] ReadLVUpDataArray(System.Byte[] tdata)
    {
        LVUpData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new LVUpData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadLVUpData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read LVUpData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A QuestionData record is 6 bytes plus the question's byte count. ans and open are read after
    /// the string, so where they sit depends on its length.
    /// </summary>
    public static void ReadQuestionData(System.IO.BinaryReader br, ref QuestionData sd)
    {
        sd.Id = br.ReadUInt16();
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        sd.question = (System.Text.Encoding.Unicode).GetString(arr1);
        sd.ans = br.ReadByte();
        sd.open = br.ReadByte();
    }
    public static QuestionData[] ReadQuestionDataArray(System.Byte[] tdata)
    {
        QuestionData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new QuestionData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadQuestionData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read QuestionData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An AnnouncementData record is 12 bytes, then the url string, then twelve single-byte fields,
    /// so it takes 26 bytes plus the url's byte count.
    /// </summary>
    public static void ReadAnnouncementData(System.IO.BinaryReader br, ref AnnouncementData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.kind = br.ReadByte();
        sd.isNew = br.ReadBoolean();
        sd.title = br.ReadUInt32();
        sd.content = br.ReadUInt32();
        int len1 = 0;
        len1 = br.ReadUInt16();
        byte[] arr1 = br.ReadBytes(len1);
        // The url is decoded as UTF-16 text like every other string here, not as ASCII or UTF-8.
        sd.url = (System.Text.Encoding.Unicode).GetString(arr1);
        sd.startYear = br.ReadByte();
        sd.startMonth = br.ReadByte();
        sd.startDay = br.ReadByte();
        sd.startHour = br.ReadByte();
        sd.startMinute = br.ReadByte();
        sd.endYear = br.ReadByte();
        sd.endMonth = br.ReadByte();
        sd.endDay = br.ReadByte();
        sd.endHour = br.ReadByte();
        sd.endMinute = br.ReadByte();
        // In this record startDays and durationDays come after the date fields, whereas
        // ActivityData reads them before its dates.
        sd.startDays = br.ReadByte();
        sd.durationDays = br.ReadByte();
    }
    public static AnnouncementData[] ReadAnnouncementDataArray(System.Byte[] tdata)
    {
        AnnouncementData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new AnnouncementData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadAnnouncementData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read AnnouncementData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A StageTriggerData record is 13 bytes: a UInt16 Id, two functionFlag bytes, a kind byte cast
    /// to ETriggerEvent and two UInt32 parameters.
    /// </summary>
    public static void ReadStageTriggerData(System.IO.BinaryReader br, ref StageTriggerData sd)
    {
        sd.Id = br.ReadUInt16();
        sd.functionFlag = new byte[2];
        for (System.UInt32 i1 = 0; i1 < 2; i1++)
        {
            sd.functionFlag[i1] = br.ReadByte();
        }
        sd.kind = (ETriggerEvent)br.ReadByte();
        sd.parameters = new System.UInt32[2];
        for (System.UInt32 i1 = 0; i1 < 2; i1++)
        {
            sd.parameters[i1] = br.ReadUInt32();
        }
    }
    /// <summary>
    /// StageTriggerData tables are 4 + 13 × count bytes.
    /// </summary>
    public static StageTriggerData[] ReadStageTriggerDataArray(System.Byte[] tdata)
    {
        StageTriggerData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new StageTriggerData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadStageTriggerData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read StageTriggerData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An IAGoldData record is 74 bytes, with eight 6-byte growingData entries between
    /// buyLevelLimit and sortOrder.
    /// </summary>
    public static void ReadIAGoldData(System.IO.BinaryReader br, ref IAGoldData sd)
    {
        sd.Id = br.ReadByte();
        sd.buyFlag = br.ReadByte();
        sd.prePaidKind = br.ReadByte();
        sd.currency = br.ReadByte();
        sd.price = br.ReadUInt16();
        sd.immediatelyCash = br.ReadUInt16();
        sd.icon = br.ReadUInt16();
        sd.titleID = br.ReadUInt32();
        sd.beforeBuyContentID = br.ReadUInt32();
        sd.afterBuyContentID = br.ReadUInt32();
        sd.feedbackPic = br.ReadUInt16();
        sd.buyLevelLimit = br.ReadByte();
        // Each growingData slot is filled inline as Gold, LuckybagID and Num, three UInt16 values,
        // 48 bytes for all eight.
        sd.growingData = new GrowingData[8];
        for (System.UInt32 i1 = 0; i1 < 8; i1++)
        {
            sd.growingData[i1].Gold = br.ReadUInt16();
            sd.growingData[i1].LuckybagID = br.ReadUInt16();
            sd.growingData[i1].Num = br.ReadUInt16();
        }
        sd.sortOrder = br.ReadByte();
    }
    /// <summary>
    /// IAGoldData tables are 4 + 74 × count bytes.
    /// </summary>
    public static IAGoldData[] ReadIAGoldDataArray(System.Byte[] tdata)
    {
        IAGoldData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new IAGoldData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadIAGoldData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read IAGoldData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An MCGoldData record is 25 bytes. Its first 22 bytes have the same widths as the start of
    /// IAGoldData, with getGold in place of immediatelyCash. After that the two layouts differ, so
    /// the readers cannot be swapped.
    /// </summary>
    public static void ReadMCGoldData(System.IO.BinaryReader br, ref MCGoldData sd)
    {
        sd.Id = br.ReadByte();
        sd.buyFlag = br.ReadByte();
        sd.prePaidKind = br.ReadByte();
        sd.currency = br.ReadByte();
        sd.price = br.ReadUInt16();
        sd.getGold = br.ReadUInt16();
        sd.icon = br.ReadUInt16();
        sd.itemName = br.ReadUInt32();
        sd.BeforeBuyDescription = br.ReadUInt32();
        sd.AfterBuyDescription = br.ReadUInt32();
        sd.bonusTag = br.ReadUInt16();
        sd.sortOrder = br.ReadByte();
    }
    /// <summary>
    /// MCGoldData tables are 4 + 25 × count bytes.
    /// </summary>
    public static MCGoldData[] ReadMCGoldDataArray(System.Byte[] tdata)
    {
        MCGoldData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new MCGoldData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadMCGoldData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read MCGoldData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A MoneyRollData record is 7 bytes: a byte Id and three UInt16 values Cost, Basis and Total.
    /// </summary>
    public static void ReadMoneyRollData(System.IO.BinaryReader br, ref MoneyRollData sd)
    {
        sd.Id = br.ReadByte();
        sd.Cost = br.ReadUInt16();
        sd.Basis = br.ReadUInt16();
        sd.Total = br.ReadUInt16();
    }
    /// <summary>
    /// A three-row MoneyRollData table is 4 + 21 = 25 bytes.
    /// </summary>
    public static MoneyRollData[] ReadMoneyRollDataArray(System.Byte[] tdata)
    {
        MoneyRollData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new MoneyRollData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadMoneyRollData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read MoneyRollData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A RandomEventData record is 6 bytes: a byte id, a byte kind cast to ERandomEventKind and a
    /// UInt32 eventString.
    /// </summary>
    public static void ReadRandomEventData(System.IO.BinaryReader br, ref RandomEventData sd)
    {
        sd.id = br.ReadByte();
        sd.kind = (ERandomEventKind)br.ReadByte();
        sd.eventString = br.ReadUInt32();
    }
    public static RandomEventData[] ReadRandomEventDataArray(System.Byte[] tdata)
    {
        RandomEventData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new RandomEventData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadRandomEventData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read RandomEventData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A MergeData record is 25 bytes: 9 bytes of ids and btnShowType, four 3-byte MaterialData
    /// entries, then a UInt32 compositeMoney.
    /// </summary>
    public static void ReadMergeData(System.IO.BinaryReader br, ref MergeData sd)
    {
        sd.id = br.ReadUInt16();
        sd.itemId = br.ReadUInt16();
        sd.itemStrId = br.ReadUInt32();
        sd.btnShowType = br.ReadByte();
        sd.materialData = new MaterialData[4];
        for (System.UInt32 i1 = 0; i1 < 4; i1++)
        {
            StructReader.ReadMaterialData(br, ref sd.materialData[i1]);
        }
        sd.compositeMoney = br.ReadUInt32();
    }
    /// <summary>
    /// MergeData tables are 4 + 25 × count bytes.
    /// </summary>
    public static MergeData[] ReadMergeDataArray(System.Byte[] tdata)
    {
        MergeData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new MergeData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadMergeData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read MergeData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An IndianaPageData record is 8 bytes: four single bytes and a UInt32 TextIndex.
    /// </summary>
    public static void ReadIndianaPageData(System.IO.BinaryReader br, ref IndianaPageData sd)
    {
        sd.ID = br.ReadByte();
        sd.Open = br.ReadByte();
        sd.MainKind = br.ReadByte();
        sd.SubKind = br.ReadByte();
        sd.TextIndex = br.ReadUInt32();
    }
    public static IndianaPageData[] ReadIndianaPageDataArray(System.Byte[] tdata)
    {
        IndianaPageData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new IndianaPageData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadIndianaPageData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read IndianaPageData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An IndianaMergeData record is 28 bytes. It uses six MaterialData entries where MergeData
    /// uses four, and it has no money field after them.
    /// </summary>
    public static void ReadIndianaMergeData(System.IO.BinaryReader br, ref IndianaMergeData sd)
    {
        sd.ID = br.ReadUInt16();
        sd.MainKind = br.ReadByte();
        sd.SubKind = br.ReadByte();
        sd.ItemID = br.ReadUInt16();
        // Six materials at 3 bytes each take 18 bytes; the count comes from this loop, not from
        // the data.
        sd.materialData = new MaterialData[6];
        for (System.UInt32 i1 = 0; i1 < 6; i1++)
        {
            StructReader.ReadMaterialData(br, ref sd.materialData[i1]);
        }
        sd.ItemDescribe = br.ReadUInt32();
    }
    public static IndianaMergeData[] ReadIndianaMergeDataArray(System.Byte[] tdata)
    {
        IndianaMergeData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new IndianaMergeData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadIndianaMergeData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read IndianaMergeData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// A GuildActivityRewardData record is 56 bytes: four bytes, two UInt32 conditions, four 9-byte
    /// rewards, then a UInt32 icon and a UInt32 rewardString.
    /// </summary>
    public static void ReadGuildActivityRewardData(System.IO.BinaryReader br, ref GuildActivityRewardData sd)
    {
        sd.id = br.ReadByte();
        sd.kind = br.ReadByte();
        sd.openTime = br.ReadByte();
        // conditionKind is a byte cast to EGuildRewardConditionKind, and the two condition values
        // are read after it whatever kind it names.
        sd.conditionKind = (EGuildRewardConditionKind)br.ReadByte();
        sd.condition = new System.UInt32[2];
        for (System.UInt32 i1 = 0; i1 < 2; i1++)
        {
            sd.condition[i1] = br.ReadUInt32();
        }
        sd.rewardData = new RewardData[4];
        for (System.UInt32 i1 = 0; i1 < 4; i1++)
        {
            StructReader.ReadRewardData(br, ref sd.rewardData[i1]);
        }
        sd.icon = br.ReadUInt32();
        sd.rewardString = br.ReadUInt32();
    }
    /// <summary>
    /// GuildActivityRewardData tables are 4 + 56 × count bytes.
    /// </summary>
    public static GuildActivityRewardData[] ReadGuildActivityRewardDataArray(System.Byte[] tdata)
    {
        GuildActivityRewardData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new GuildActivityRewardData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadGuildActivityRewardData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read GuildActivityRewardData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An EatCookieData record is 9 bytes, and its startTime and endTime are single bytes, unlike
    /// the double timestamps in MallData and LeaderboardData.
    /// </summary>
    public static void ReadEatCookieData(System.IO.BinaryReader br, ref EatCookieData sd)
    {
        sd.id = br.ReadByte();
        sd.isOpen = br.ReadByte();
        sd.kind = br.ReadByte();
        sd.stringID = br.ReadUInt32();
        sd.startTime = br.ReadByte();
        sd.endTime = br.ReadByte();
    }
    /// <summary>
    /// EatCookieData tables are 4 + 9 × count bytes.
    /// </summary>
    public static EatCookieData[] ReadEatCookieDataArray(System.Byte[] tdata)
    {
        EatCookieData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new EatCookieData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadEatCookieData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read EatCookieData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// An ArenaRewardData record is 19 bytes: a UInt16 ID, a byte ArenaMode, UInt16 RankOn and
    /// RankDown, then three UInt32 counts.
    /// </summary>
    public static void ReadArenaRewardData(System.IO.BinaryReader br, ref ArenaRewardData sd)
    {
        sd.ID = br.ReadUInt16();
        sd.ArenaMode = br.ReadByte();
        sd.RankOn = br.ReadUInt16();
        sd.RankDown = br.ReadUInt16();
        sd.SilverCount = br.ReadUInt32();
        sd.CashCount = br.ReadUInt32();
        sd.ArenaCoinCount = br.ReadUInt32();
    }
    /// <summary>
    /// ArenaRewardData tables are 4 + 19 × count bytes.
    /// </summary>
    public static ArenaRewardData[] ReadArenaRewardDataArray(System.Byte[] tdata)
    {
        ArenaRewardData[] arr;
        using (System.IO.MemoryStream stream = new System.IO.MemoryStream(tdata))
        {
            using (System.IO.BinaryReader br = new System.IO.BinaryReader(stream))
            {
                int len = br.ReadInt32();
                arr = new ArenaRewardData[len];
                for (int i = 0; i < len; ++i)
                {
                    ReadArenaRewardData(br, ref arr[i]);
                }
                if (br.BaseStream.Position != br.BaseStream.Length)
                {
                    throw new System.Exception("read ArenaRewardData error");
                }
            }
        }
        return arr;
    }
    /// <summary>
    /// Reads one FriendOfWar as a UInt16 id and a nested AttributeEffect, 5 bytes; ReadStageData
    /// calls it three times per stage.
    /// </summary>
    public static void ReadFriendOfWar(System.IO.BinaryReader br, ref FriendOfWar sd)
    {
        sd.m_ID = br.ReadUInt16();
        StructReader.ReadAttributeEffect(br, ref sd.m_AttrEffect);
    }
    /// <summary>
    /// Reads one RewardData as a kind byte cast to EReward and two UInt32 parameters, always 9
    /// bytes. Stage, mission, lucky bag, activity, achievement, login and guild readers all share
    /// it.
    /// </summary>
    public static void ReadRewardData(System.IO.BinaryReader br, ref RewardData sd)
    {
        sd.kind = (EReward)br.ReadByte();
        // A fresh two-element parameters array is allocated on every call and replaces whatever
        // the field held before.
        sd.parameters = new System.UInt32[2];
        for (System.UInt32 i1 = 0; i1 < 2; i1++)
        {
            sd.parameters[i1] = br.ReadUInt32();
        }
    }
    /// <summary>
    /// Reads one StageTresure as two UInt32 values, 8 bytes.
    /// </summary>
    public static void ReadStageTresure(System.IO.BinaryReader br, ref StageTresure sd)
    {
        sd.m_ID = br.ReadUInt32();
        sd.m_Count = br.ReadUInt32();
    }
    /// <summary>
    /// Reads one AchieveRewardData as condition then reward, both UInt16, 4 bytes.
    /// </summary>
    public static void ReadAchieveRewardData(System.IO.BinaryReader br, ref TownPuzzleRewardData.AchieveRewardData sd)
    {
        sd.condition = br.ReadUInt16();
        sd.reward = br.ReadUInt16();
    }
    /// <summary>
    /// Reads one NpcStageFlag as a single raw byte.
    /// </summary>
    public static void ReadNpcStageFlag(System.IO.BinaryReader br, ref NpcStageFlag sd)
    {
        sd.flag = br.ReadByte();
    }
    /// <summary>
    /// Reads one ItemEffectData as three UInt16 values (kind, value and refinedID), 6 bytes;
    /// ReadItemData calls it five times per item.
    /// </summary>
    public static void ReadItemEffectData(System.IO.BinaryReader br, ref ItemEffectData sd)
    {
        sd.kind = br.ReadUInt16();
        sd.value = br.ReadUInt16();
        sd.refinedID = br.ReadUInt16();
    }
    /// <summary>
    /// Reads one DressEffectData as two UInt16 values, kind then value, 4 bytes.
    /// </summary>
    public static void ReadDressEffectData(System.IO.BinaryReader br, ref DressEffectData sd)
    {
        sd.kind = br.ReadUInt16();
        sd.value = br.ReadUInt16();
    }
    /// <summary>
    /// Reads one WeekFlag as a single byte; ReadActivityData reads one per activity.
    /// </summary>
    public static void ReadWeekFlag(System.IO.BinaryReader br, ref WeekFlag sd)
    {
        sd.flag = br.ReadByte();
    }
    /// <summary>
    /// Reads one AttackTimeData as hitTime then totalTime, both UInt16; ReadAnimatorData calls it
    /// ten times per record.
    /// </summary>
    public static void ReadAttackTimeData(System.IO.BinaryReader br, ref AnimatorData.AttackTimeData sd)
    {
        sd.hitTime = br.ReadUInt16();
        sd.totalTime = br.ReadUInt16();
    }
    /// <summary>
    /// Reads one RandomEffectData as three UInt16 values (effect, min and maxAdd), 6 bytes.
    /// </summary>
    public static void ReadRandomEffectData(System.IO.BinaryReader br, ref RandomEffectData sd)
    {
        sd.effect = br.ReadUInt16();
        sd.min = br.ReadUInt16();
        sd.maxAdd = br.ReadUInt16();
    }
    /// <summary>
    /// Reads one MaterialData as a UInt16 materialID and a one-byte num, 3 bytes, so num is at most
    /// 255.
    /// </summary>
    public static void ReadMaterialData(System.IO.BinaryReader br, ref MaterialData sd)
    {
        sd.materialID = br.ReadUInt16();
        sd.num = br.ReadByte();
    }
    /// <summary>
    /// Reads one CollectEffect as two UInt16 values, kind then value, 4 bytes.
    /// </summary>
    public static void ReadCollectEffect(System.IO.BinaryReader br, ref CollectEffect sd)
    {
        sd.kind = br.ReadUInt16();
        sd.value = br.ReadUInt16();
    }
    /// <summary>
    /// Reads one AttributeEffect as a kind byte cast to EAttributeEffect and a UInt16 value, 3
    /// bytes; it is the innermost step of each FriendOfWar read in ReadStageData.
    /// </summary>
    public static void ReadAttributeEffect(System.IO.BinaryReader br, ref AttributeEffect sd)
    {
        sd.kind = (EAttributeEffect)br.ReadByte();
        sd.value = br.ReadUInt16();
    }
}
