/*
 * Maps server error codes, written as up to five integers, to readable message texts. The
 * singleton's constructor fills a dictionary once through Init_ErrorCode, and Get_ErrorMsg looks
 * entries up using the same string key that Add_CodeData builds.
 */
using System.Collections.Generic;
using UnityEngine;


public class ProtocolErrorCodeManager : Singleton<ProtocolErrorCodeManager>
{
    /// <summary>
    /// Format string for the log message on a duplicate registration; {0} to {4} take the five code
    /// parts.
    /// </summary>
    public const string ErrorCode_Already_Exist = "錯誤代碼 ( {0}, {1}, {2}, {3}, {4} ) 已經存在";
    /// <summary>
    /// Logged and returned by Get_ErrorMsg whenever a code has no entry.
    /// </summary>
    public const string ErrorCode_Not_Exist_String = "未記錄的錯誤代碼.";

    /// <summary>
    /// Keyed by Get_ConvertedKey strings; the values are the texts registered in Init_ErrorCode.
    /// </summary>
    public Dictionary<string, string> ErrorCode_TextDic;

    public ProtocolErrorCodeManager()
    {
        ErrorCode_TextDic = new Dictionary<string, string>();
        // The dictionary must exist before Init_ErrorCode runs, since every registration writes
        // into it.
        Init_ErrorCode();
    }

    void Add_CodeData(int iDicIndex1, int iDicIndex2, int iDicIndex3, int iDicIndex4, int iDicIndex5, string iString)
    {
        string iConvertedKey = Get_ConvertedKey(iDicIndex1, iDicIndex2, iDicIndex3, iDicIndex4, iDicIndex5);
        // A duplicate key is logged and skipped, so the first text registered for a code is the
        // one kept.
        if (ErrorCode_TextDic.ContainsKey(iConvertedKey) == true)
        {
            string iErrorString = string.Format(ErrorCode_Already_Exist, iDicIndex1, iDicIndex2, iDicIndex3, iDicIndex4, iDicIndex5);
            D.LogError(iErrorString);
            return;
        }

        ErrorCode_TextDic.Add(iConvertedKey, iString);
    }

    /// <summary>
    /// The last two parts default to 0, which matches every entry registered here, so callers
    /// usually pass three numbers.
    /// </summary>
    public string Get_ErrorMsg(int iDicIndex1, int iDicIndex2, int iDicIndex3, int iDicIndex4 = 0, int iDicIndex5 = 0)
    {
        string iConvertedKey = Get_ConvertedKey(iDicIndex1, iDicIndex2, iDicIndex3, iDicIndex4, iDicIndex5);
        // An unknown code logs an error and returns the placeholder text, so callers always get a
        // string back.
        if (ErrorCode_TextDic.ContainsKey(iConvertedKey) == false)
        {
            D.LogError(ErrorCode_Not_Exist_String);
            return ErrorCode_Not_Exist_String;
        }

        return ErrorCode_TextDic[iConvertedKey];
    }

    string Get_ConvertedKey(int iDicIndex1 = 0, int iDicIndex2 = 0, int iDicIndex3 = 0, int iDicIndex4 = 0, int iDicIndex5 = 0)
    {
        // The five parts are joined with underscores: (6, 51, 228, 0, 0) becomes "6_51_228_0_0".
        // Because of the separators, different codes such as (1, 23) and (12, 3) cannot produce
        // the same key.
        string iConvertedKey = string.Format("{0}_{1}_{2}_{3}_{4}", iDicIndex1, iDicIndex2, iDicIndex3, iDicIndex4, iDicIndex5);
        return iConvertedKey;
    }

    /// <summary>
    /// The order of the calls does not matter, since lookups go by key; what matters is that no key
    /// repeats.
    /// </summary>
    void Init_ErrorCode()
    {
        // Entries are grouped by their first two numbers, and the third number picks the message
        // within a group.
        Add_CodeData(6, 51, 228, 0, 0, "不是搶奪關卡類型(表填錯)");
        Add_CodeData(6, 51, 229, 0, 0, "建立真實玩家資料失敗");
        Add_CodeData(6, 51, 230, 0, 0, "建立NPC假資料失敗");
        Add_CodeData(6, 51, 232, 0, 0, "VIP權限不足");
        Add_CodeData(6, 51, 233, 0, 0, "對手不是NPC");
        Add_CodeData(6, 51, 234, 0, 0, "精力不足");
        Add_CodeData(6, 51, 236, 0, 0, "搶奪精力不足");
        Add_CodeData(6, 51, 231, 0, 0, "搶奪方式不是單搶跟十搶");
        Add_CodeData(6, 51, 237, 0, 0, "玩家被搶到只剩唯一碎片");
        Add_CodeData(6, 51, 238, 0, 0, "表定合成ID > 250");
        Add_CodeData(6, 51, 239, 0, 0, "表定搶奪碎片的合成ID為0");
        Add_CodeData(6, 51, 240, 0, 0, "Server查無該搶奪物品表");
        Add_CodeData(6, 51, 241, 0, 0, "對方目前為無敵時間");
        Add_CodeData(6, 51, 242, 0, 0, "查無對方SAVE(對手非NPC)");
        Add_CodeData(6, 51, 243, 0, 0, "目前不在活動時間");
        Add_CodeData(6, 51, 245, 0, 0, "等級不足以玩此活動");
        Add_CodeData(6, 51, 246, 0, 0, "取得活動表失敗");
        Add_CodeData(6, 51, 247, 0, 0, "Server對手ID 與 Clinet送上來的對手ID 不一樣");
        Add_CodeData(6, 51, 248, 0, 0, "Server NPC資料錯誤");
        Add_CodeData(6, 51, 249, 0, 0, "取不到玩家SubSave2");
        Add_CodeData(6, 51, 250, 0, 0, "使用的隊伍Idx為0");
        Add_CodeData(6, 51, 251, 0, 0, "搶奪方式為0");
        Add_CodeData(6, 51, 252, 0, 0, "對手ID為0");
        Add_CodeData(6, 51, 253, 0, 0, "對手IDX > 4");
        Add_CodeData(6, 51, 254, 0, 0, "對手Idx為0");

        // This group has only one entry, (6, 52, 255).
        Add_CodeData(6, 52, 255, 0, 0, "Server讀不到SubSave2");

        Add_CodeData(6, 53, 245, 0, 0, "已有該碎片不可按"); //搶奪物品請求刷取結果
        Add_CodeData(6, 53, 246, 0, 0, "非常駐碎片玩家沒有任何碎片不應該點");
        Add_CodeData(6, 53, 247, 0, 0, "目前不是活動時間");
        Add_CodeData(6, 53, 249, 0, 0, "等級不夠");
        Add_CodeData(6, 53, 250, 0, 0, "Server找不到該活動表");
        Add_CodeData(6, 53, 251, 0, 0, "Server無該物品的合成表");
        Add_CodeData(6, 53, 252, 0, 0, "Server無該物品表");
        Add_CodeData(6, 53, 253, 0, 0, "Server找不到SubSave2");
        Add_CodeData(6, 53, 254, 0, 0, "目標碎片物品ID為0");
        Add_CodeData(6, 53, 255, 0, 0, "可刷新時間還沒到");

        Add_CodeData(6, 54, 250, 0, 0, "扣精力失敗");
        Add_CodeData(6, 54, 251, 0, 0, "未挑戰對手並獲得勝利 或 已成功搶奪到物品");
        Add_CodeData(6, 54, 252, 0, 0, "對手IDX > 4");
        Add_CodeData(6, 54, 253, 0, 0, "對手IDX = 0");
        Add_CodeData(6, 54, 254, 0, 0, "目標碎片ID為0");

        Add_CodeData(6, 55, 249, 0, 0, "處理該合成SAVE失敗(檢察SAVE已無相關碎片，釋放資源)"); // 合成碎片請求
        Add_CodeData(6, 55, 250, 0, 0, "扣碎片失敗(融合碎片失敗)");
        Add_CodeData(6, 55, 251, 0, 0, "扣每日可合成次數限制失敗");
        Add_CodeData(6, 55, 252, 0, 0, "合成碎片數量不足");
        Add_CodeData(6, 55, 253, 0, 0, "Server無該物品表");
        Add_CodeData(6, 55, 254, 0, 0, "無該碎片合成表");
        Add_CodeData(6, 55, 255, 0, 0, "無該合成SAVE或無相關碎片");

        Add_CodeData(6, 56, 245, 0, 0, "已有該碎片不可按");// 尋寶請求
        Add_CodeData(6, 56, 246, 0, 0, "非常駐代表不可以有任何搶奪、尋寶(全部碎片為0)");
        Add_CodeData(6, 56, 247, 0, 0, "不是活動時間");
        Add_CodeData(6, 56, 249, 0, 0, "等級不足");
        Add_CodeData(6, 56, 250, 0, 0, "Server取不到活動表");
        Add_CodeData(6, 56, 251, 0, 0, "Server無該物品的合成表");
        Add_CodeData(6, 56, 252, 0, 0, "Server抓不到物品表");
        Add_CodeData(6, 56, 253, 0, 0, "Server抓不到SubSave2");
        Add_CodeData(6, 56, 254, 0, 0, "碎片物品ID = 0");
        Add_CodeData(6, 56, 255, 0, 0, "可刷新時間還沒到");

        Add_CodeData(6, 57, 237, 0, 0, "尋寶方式不是單尋 或 十尋");
        Add_CodeData(6, 57, 238, 0, 0, "VIP權限不足");
        Add_CodeData(6, 57, 239, 0, 0, "搶奪精力不足");
        Add_CodeData(6, 57, 240, 0, 0, "搶奪精力不足");
        Add_CodeData(6, 57, 241, 0, 0, "碎片的合成ID超過 250");
        Add_CodeData(6, 57, 242, 0, 0, "合成表定碎片的合成ID為0");
        Add_CodeData(6, 57, 243, 0, 0, "Server查無該物品表");
        Add_CodeData(6, 57, 244, 0, 0, "找不到玩家SAVE");
        Add_CodeData(6, 57, 245, 0, 0, "不是活動時間");
        Add_CodeData(6, 57, 247, 0, 0, "需求等級不足");
        Add_CodeData(6, 57, 248, 0, 0, "Server取得活動表失敗");
        Add_CodeData(6, 57, 249, 0, 0, "Server對手ID 與 Clinet送上來的對手ID 不一樣");
        Add_CodeData(6, 57, 250, 0, 0, "Server NPC資料錯誤");
        Add_CodeData(6, 57, 251, 0, 0, "Server找不到SubSave2");
        Add_CodeData(6, 57, 252, 0, 0, "尋寶方式 = 0");
        Add_CodeData(6, 57, 253, 0, 0, "幫手ID = 0");
        Add_CodeData(6, 57, 254, 0, 0, "幫手Idx > 10");
        Add_CodeData(6, 57, 255, 0, 0, "幫手Idx = 0");

        Add_CodeData(6, 59, 240, 0, 0, "未扣精力(非常正流程要結果)");
        Add_CodeData(6, 59, 241, 0, 0, "Server無該物品合成表");
        Add_CodeData(6, 59, 242, 0, 0, "Server無該物品表");
        Add_CodeData(6, 59, 243, 0, 0, "Server取不到SubSave2");
        Add_CodeData(6, 59, 244, 0, 0, "選擇的對手IDX 錯誤");
        Add_CodeData(6, 59, 245, 0, 0, "不是活動時間");
        Add_CodeData(6, 59, 247, 0, 0, "等級不足");
        Add_CodeData(6, 59, 248, 0, 0, "Server取得活動表失敗");

        //俠客升階
        Add_CodeData(8, 22, 2, 0, 0, "俠客升階回應 : 失敗,俠客索引錯誤");
        Add_CodeData(8, 22, 3, 0, 0, "俠客升階回應 : 失敗,俠客令不足(然而俠客令不足照理來說不能送協定)");
        Add_CodeData(8, 22, 4, 0, 0, "俠客升階回應 : 失敗,已滿階(然而已滿階照理來說不能送協定)");
        Add_CodeData(8, 22, 5, 0, 0, "失敗, 銀兩不足");

        // 討伐BOSS
        Add_CodeData(33, 1, 2, 0, 0, "失敗, BOSS已死");
        Add_CodeData(33, 1, 3, 0, 0, "失敗, CD中");
        Add_CodeData(33, 1, 4, 0, 0, "失敗, 非活動期間");
    }
}
