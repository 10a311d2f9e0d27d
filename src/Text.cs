/*
 * Static text support for the UI: fixed message strings, a color palette, and lookups into the
 * text table loaded in the Data singleton. Get fetches an entry and passes it to ParseText.
 * ParseText replaces %n% and %n=m% placeholders through GetParseText, which reads player, server
 * and table data and may call Get again for nested text. DrawText, DrawSubText and ColorText build
 * strings wrapped in [hex]...[-] color tags. The name and dirty-word helpers search or mask
 * entries from two static lists that must be assigned before use.
 */
using UnityEngine;
using System.Collections.Generic;

#region 文字顏色表
public static class Text {
#region TAG
    /// <summary>
    /// Same character ParseText treats as its placeholder delimiter, though ParseText uses a
    /// literal '%' rather than this constant.
    /// </summary>
    public const string TAG_MATCH_PATTERN = "%";
#endregion
    /// <summary>
    /// FTP錯誤用
    /// </summary>
#region FTP錯誤用
    public const string RetryInternet = "目前偵測不到網路，請連接網路後再重試";
    public const string Retry = "重試";
    public const string FirstDownload = "若少俠您是首次進入江湖所需下載的檔案量較大，請您耐心等待";
    public const string RMSCheck = "檢查資源中…";
    public const string RMSDownload = "下載資源中…  資源檔";
    public const string GameVersionError = "遊戲版本不符，請重新下載";
    public const string DataVersionError = "遊戲資源更新，需重新下載";
    public const string FTPCheckErrorTitle = "FTP連線異常";
    public const string FTPCheckError = "FTP連接失敗，請確認網路狀況後，重新啟動遊戲！";
    public const string LoadCheckError = "大俠~您的資源載入發生錯誤，請重新啟動遊戲！";
    public const string LoadDataError = "容量不足，煩請整理手持裝置的容量後，再重新下載資源，感謝";
    public const string Determine = "確定";
    public const string VerError = "版本異常，請重新啟動！";
    public const string LeaveTheGame = "離開遊戲";
    public const string LeaveTheGameError = "大俠是否確定要離開竹林深處？";
    public const string Cancel = "取消";
#endregion
    /// <summary>
    /// 網路連線錯誤用
    /// </summary>
#region
    public const string NetworkCheckErrorTitle = "網路連線異常";
    public const string NetworkCheckError = "網路連線不穩定，請至穩定的網路環境再重新啟動遊戲！";
#endregion

#region 資源下載Ui文字
    public const string DLBox_Title = "資源下載";
    public const string DLBox_Sample = "分段下載,大約需要8~13分鐘";
    public const string DLBox_Normal = "國語語音完整下載,約需12~17分鐘[a864ff](推薦)[-]";
    public const string DLBox_Full = "台語語音完整下載,約需15~20分鐘[FFBE00](推爆)[-]";
    public const string DLBox_AUTO = "秒後自動下載";
#endregion

    /// <summary>
    /// Read by the extension methods below; reading Count on an unassigned list throws, so both
    /// must be set before any of those methods runs.
    /// </summary>
    public static List<string> illegalNames;
    public static List<string> dirtyWords;

    /// <summary>
    /// Channels are 0–255 values scaled to 0–1, with alpha left at 1. DrawText and DrawSubText
    /// compare against this white to decide when to skip color tags.
    /// </summary>
    public static Color white = new Color(235f / 255f, 230f / 255f, 215f / 255f);
    public static Color gray = new Color(150f / 255f, 150f / 255f, 150f / 255f);
    public static Color lightyellow = new Color(210f / 255f, 190f / 255f, 135f / 255f);
    public static Color yellow = new Color(220f / 255f, 180f / 255f, 45f / 255f);
    public static Color orange = new Color(235f / 255f, 140f / 255f, 45f / 255f);
    public static Color red = new Color(230f / 255f, 85f / 255f, 85f / 255f);
    public static Color green = new Color(60f / 255f, 170f / 255f, 70f / 255f);
    public static Color blue = new Color(80f / 255f, 135f / 255f, 255f / 255f);
    public static Color purple = new Color(190f / 255f, 85f / 255f, 205f / 255f);
    public static Color black = new Color(20f / 255f, 10f / 255f, 5f / 255f);
    public static Color darkgray = new Color(85f / 255f, 85f / 255f, 85f / 255f);
    public static Color darkyellow = new Color(105f / 255f, 85f / 255f, 10f / 255f);
    public static Color darkorange = new Color(135f / 255f, 70f / 255f, 5f / 255f);
    public static Color darkred = new Color(135f / 255f, 25f / 255f, 25f / 255f);
    public static Color brown = new Color(90f / 255f, 50f / 255f, 20f / 255f);
    public static Color darkgreen = new Color(30f / 255f, 85f / 255f, 40f / 255f);
    public static Color darkblue = new Color(35f / 255f, 60f / 255f, 110f / 255f);
    public static Color darkpurple = new Color(105f / 255f, 55f / 255f, 105f / 255f);
    public static Color darkgold = new Color(175f / 255f, 155f / 255f, 128f / 255f);
    
    /// <summary>
    /// Text ids come in blocks, one block a kind, each member its block's first id: 550025 is the 25th system hint.
    /// </summary>
    public enum Type : uint {
        SYSTEM_HINT = 550000,
        UI_WELFARE_SURPRISE = 611000,
    }

    /// <summary>
    /// The base and index are added as uint, and nothing checks that the index stays inside its
    /// block.
    /// </summary>
    public static string Get(Type type, uint index) {
        return Get((uint)type + index);
    }

    /// <summary>
    /// Returns an empty string and logs a warning when the table is missing, empty or lacks the
    /// key. Found text always goes through ParseText before it is returned.
    /// </summary>
    public static string Get(uint key) {
        if ( Singleton<Data>.Inst.textDictionary == null || Singleton<Data>.Inst.textDictionary.Count <= 0 ) {
            D.LogWarning("Text is not loaded.");
            return string.Empty;
        }
        if ( !Singleton<Data>.Inst.textDictionary.ContainsKey(key) ) {
            D.LogWarning("Text[" + key + "] is empty.");
            return string.Empty;
        }
        return ParseText(Singleton<Data>.Inst.textDictionary[key]);
    }

    /// <summary>
    /// Expands one placeholder per call, then recurses. secondIndex marks where the previous
    /// expansion ended, and the search starts one past it, so the default -1 starts at 0. For "Hi
    /// %1%!" the delimiters sit at 3 and 5 with no '=' between them, so primary is 1 and secondary
    /// 0. "%1%" becomes the player name. A token like %102=5% splits at '=' into 102 and 5.
    /// </summary>
    public static string ParseText(string text, int firstIndex = -1, int secondIndex = -1) {
        // Stops when the next search start would lie past the end of text, where IndexOf would
        // throw.
        if ( secondIndex >= text.Length )
            return text;

        firstIndex = text.IndexOf('%', secondIndex + 1);
        if ( firstIndex == -1 )
            return text;

        secondIndex = text.IndexOf('%', firstIndex + 1);
        if ( secondIndex == -1 )
            return text;

        int secondaryFirstIndex = text.IndexOf('=', firstIndex + 1, secondIndex - (firstIndex + 1));
        int primaryParemeter = StringUtil.ToInt(text.Substring(firstIndex + 1, secondaryFirstIndex != -1 ? (secondaryFirstIndex - (firstIndex + 1)) : (secondIndex - (firstIndex + 1))));
        int secondaryParemeter = (secondaryFirstIndex != -1 ? StringUtil.ToInt(text.Substring(secondaryFirstIndex + 1, secondIndex - (secondaryFirstIndex + 1))) : 0);
        string parseString = GetParseText(primaryParemeter, secondaryParemeter);
        // An empty expansion returns the text as it is, leaving this token and any later tokens
        // unexpanded.
        if ( string.IsNullOrEmpty(parseString) )
            return text;

        // Replace swaps every copy of the same token, not just this one. The new bounds make the
        // next search start after the inserted text, so a '%' inside an expansion is never read as
        // a delimiter.
        return ParseText(text.Replace(text.Substring(firstIndex, secondIndex - firstIndex + 1), parseString), firstIndex, firstIndex + parseString.Length - 1);
    }

    /// <summary>
    /// Numbers up to 21 read the player's appearance, the server list or the server clock; numbers
    /// from 101 use parameter2 as a table id. Gender cases pick the first text id for Boy and the
    /// second for any other gender. Unknown numbers, and cases that return empty, leave the token
    /// in place.
    /// </summary>
    private static string GetParseText(int parameter1, int parameter2) {
        switch ( parameter1 ) {
            case 1: 
                /// 玩家名稱
                return Singleton<Role>.Inst.appearanceData.name;
            case 2:
                /// 玩家性別
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2081) : Get(2090) );
            case 3:
                /// 玩家性別相關
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2082) : Get(2091) );
            case 4:
                /// 玩家性別相關
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2083) : Get(2092) );
            case 5:
                /// 玩家性別相關
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2084) : Get(2093) );
            case 6:
                /// 玩家性別相關
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2085) : Get(2094) );
            case 7:
                /// 玩家性別相關
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2086) : Get(2095) );
            case 8:
                /// 玩家性別相關
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2087) : Get(2096) );
            case 9:
                /// 玩家性別相關
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2088) : Get(2097) );
            // Looks up the server the player logged into; a missing entry gives an empty string.
            case 10:
                /// 區服名稱
                return ( Singleton<Data>.Inst.serverData.ContainsKey((int)Singleton<Role>.Inst.loginServerId) ? Singleton<Data>.Inst.serverData[(int)Singleton<Role>.Inst.loginServerId].name : string.Empty );
            case 11:
                /// 目前日期
                return string.Empty;
            // Long date and time strings follow the current culture's format.
            case 12:
                /// 長日期
                return ( Singleton<Role>.Inst.serverDateTime ).ToLongDateString();
            case 13:
                /// 分鐘
                return string.Empty;
            case 14:
                /// 帥、柏
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2089) : Get(2098) );
            case 15:
                /// 長時間
                return ( Singleton<Role>.Inst.serverDateTime ).ToLongTimeString();
            case 16:
                /// 帥/香
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2099) : Get(2100) );
            case 17:
                /// 帥/俏
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2101) : Get(2102) );
            case 18:
                /// 帥/美
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2103) : Get(2104) );
            case 19:
                /// 他/她
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2105) : Get(2106) );
            case 20:
                /// 他/她
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2107) : Get(2108) );
            case 21:
                /// 他/她
                return ( Singleton<Role>.Inst.appearanceData.gender == EGender.Boy ? Get(2109) : Get(2110) );
            case 101:
                /// 角色名稱
                return Function.GetNpcName((ushort)parameter2, false);
            case 102:
                /// 道具
                return ( Singleton<Data>.Inst.itemData.ContainsKey((ushort)parameter2) ? Function.GetItemName((ushort)parameter2, false) : string.Empty );
            // Skill names go through Get, so any placeholder inside them is expanded too; case 105
            // does the same for stage names.
            case 103:
                /// 技能
                return Singleton<Data>.Inst.m_SkillData.ContainsKey((ushort)parameter2) ? Get(Singleton<Data>.Inst.m_SkillData[(ushort)parameter2].name) : string.Empty;
            case 104:
                /// 武器
                return string.Empty;
            case 105:
                /// 門派場景
                return Singleton<Data>.Inst.stageData.ContainsKey((ushort)parameter2) ? Get(Singleton<Data>.Inst.stageData[(ushort)parameter2].m_Name) : string.Empty;
            case 106:
                /// 坐標
                return string.Empty;
            case 108:
                /// 聊天回報文字
                return string.Empty;
        }
        return string.Empty;
    }

    /// <summary>
    /// Adds symbol only when source is non-empty. The value is appended even when empty, and any
    /// color other than white wraps it in [hex]...[-]: ("A", "B", red) gives "A [hex]B[-]", using
    /// red's hex.
    /// </summary>
    public static string DrawSubText(string source, string value, Color color, string symbol = " ") {
        if ( !string.IsNullOrEmpty(source) )
            source += symbol;

        if ( color == white )
            source += value;
        else
            source += string.Concat("[", ColorUtil.ToHex(color), "]", value, "[-]");

        return source;
    }

    /// <summary>
    /// Like DrawSubText but joins with a newline and skips an empty value. The newline is still
    /// added, so ("A", "", red) gives "A\n".
    /// </summary>
    public static string DrawText(string source, string value, Color color) {
        if ( !string.IsNullOrEmpty(source) )
            source += "\n";

        if ( !string.IsNullOrEmpty(value) )
        {
            if ( color == white )
                source += value;
            else
                source += string.Concat("[", ColorUtil.ToHex(color), "]", value, "[-]");
        }

        return source;
    }

    /// <summary>
    /// Always adds tags, even for white.
    /// </summary>
    public static string ColorText(string text, Color color) {
        return string.Format("[{0}]{1}[-]", ColorUtil.ToHex(color), text);
    }

    /// <summary>
    /// Replaces each listed name with asterisks matching its length, capped at four, so a
    /// two-character entry becomes "**" and a six-character one "****". Entries apply in list order
    /// over the already-masked text, and empty entries are skipped.
    /// </summary>
    public static string ParseIllegalName(this string text) {
        int maxCount = 4;
        string[] replacements = new string[maxCount];
        for ( int f = 0; f < maxCount; ++f ) {
            replacements[f] = string.Empty;
            for ( int i = 0; i < f + 1; ++i ) {
                replacements[f] += "*";
            }
        }

        for ( int i = 0; i < illegalNames.Count; ++i ) {
            int index = Mathf.Min(illegalNames[i].Length, maxCount) - 1;
            if ( index < 0 )
                continue;

            text = text.Replace(illegalNames[i], replacements[index]);
        }

        return text;
    }

    /// <summary>
    /// Returns false as soon as any listed name occurs in text, and true when none does. An empty
    /// entry matches any text, since IndexOf returns 0 for it, giving false.
    /// </summary>
    public static bool IsIllegalName(this string text) {
        for ( int i = 0; i < illegalNames.Count; ++i ) {
            int index = text.IndexOf(illegalNames[i]);
            if ( index >= 0 )
                return false;
        }
        return true;
    }

    /// <summary>
    /// Same masking as ParseIllegalName, driven by dirtyWords instead.
    /// </summary>
    public static string ParseDirtyWord(this string text) {
        int maxCount = 4;
        string[] replacements = new string[maxCount];
        for ( int f = 0; f < maxCount; ++f ) {
            replacements[f] = string.Empty;
            for ( int i = 0; i < f + 1; ++i ) {
                replacements[f] += "*";
            }
        }

        for ( int i = 0; i < dirtyWords.Count; ++i ) {
            int index = Mathf.Min(dirtyWords[i].Length, maxCount) - 1;
            if ( index < 0 )
                continue;

            text = text.Replace(dirtyWords[i], replacements[index]);
        }

        return text;
    }
}
#endregion
