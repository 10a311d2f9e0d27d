public static partial class Tables
{
    // The treasure maps (UIIndiana): its three pages (all, skill books, gems) and two maps, each merged from
    // its shards (CaptureScrap items, held apart from the bag: Bag.IndianaShardBag), always shown (SubKind 1). A shard's
    // chances in percent (MSelectFriendOrFoe.Query_ChanceValue): effects 2 a plunder's, 3 a seek's, kind against a
    // computer holder, value against a role.
    static void IndianaRows()
    {
        Rows("IndianaPageData_C", @"
# ID Open MainKind SubKind TextIndex
1 1 0 0 286
2 1 1 0 287
3 1 2 0 288
");
        Rows("IndianaMergeData_C", @"
# ID MainKind SubKind ItemID materialData ItemDescribe
1 1 1 46101 materialData.0.materialID=46001 materialData.0.num=1 materialData.1.materialID=46002 materialData.1.num=1 materialData.2.materialID=46003 materialData.2.num=1 ItemDescribe=946111
2 2 1 41101 materialData.0.materialID=46011 materialData.0.num=2 materialData.1.materialID=46012 materialData.1.num=1 ItemDescribe=946112
");
        // The plunder's stage (EStage.ChipPlunder, MSelectFriendOrFoe's Indiana_Hunt_StageID): the arena's branch, its
        // scene the bamboo grove's, won when the other side is cleared.
        Rows("StageData_C", @"
54001 294 54101 7 m_LimitTime=90 m_MaxDistantOfClose=30 m_LoadingTip=10201
");
        Rows("ItemData_C", @"
46001 946001 true CaptureScrap 46001 stackLimit=99 effects.2.kind=20 effects.2.value=10 effects.3.kind=15 effects.3.value=50 description=946009
46002 946002 true CaptureScrap 46002 stackLimit=99 effects.2.kind=20 effects.2.value=10 effects.3.kind=15 effects.3.value=50 description=946009
46003 946003 true CaptureScrap 46003 stackLimit=99 effects.2.kind=20 effects.2.value=10 effects.3.kind=15 effects.3.value=50 description=946009
46011 946011 true CaptureScrap 46011 stackLimit=99 effects.2.kind=20 effects.2.value=10 effects.3.kind=15 effects.3.value=50 description=946009
46012 946012 true CaptureScrap 46012 stackLimit=99 effects.2.kind=20 effects.2.value=10 effects.3.kind=15 effects.3.value=50 description=946009
46101 946101 true Normal 46101 stackLimit=99 price=100 color=Blue description=946111
");
        Rows("TextData_C", @"
116 ""關閉""
285 ""寶圖合成""
286 ""全部""
287 ""秘笈""
288 ""寶石""
290 ""行動紀錄""
291 ""我要合成""
292 ""保護""
293 ""保護中""
316 ""剩餘合成次數：""
322 ""碎片不足""
517 ""{0}藏寶圖""
2416 ""合成了 {0} x{1}""
294 ""奪寶""
295 ""尋寶""
297 ""尋寶十次""
302 ""再來一次""
354 ""選擇尋寶的好友""
2135 ""{0}幫忙尋寶，找到了{1}""
2138 ""{0}幫忙尋寶，沒找到{1}""
2170 ""向其他玩家奪寶，或請好友幫忙尋寶""
2253 ""機率低""
2254 ""機率中""
2255 ""機率高""
2296 ""同伴挑選中""
2297 ""同伴已挑了這塊""
2298 ""已經挑過了""
2398 ""VIP 2 才能尋寶十次""
296 ""奪寶十次""
317 ""十次尋寶""
318 ""十次奪寶""
319 ""對方在保護中""
324 ""尋寶次數：""
355 ""選擇奪寶的對手""
430 ""再奪十次""
431 ""再尋十次""
549 ""奪寶次數：""
2134 ""對方已沒有多餘的碎片""
2136 ""搶奪了{0}身上的{1}""
2137 ""挑戰{0}失敗""
2139 ""挑戰了{0}，但是什麼也沒有搶到""
2290 ""沒有得到{0}""
2291 ""得到了{0}""
2320 ""我方戰力：""
2324 ""對方戰力：""
700088 ""第{0}次""
946001 ""秘笈殘頁（上）""
946009 ""藏寶圖碎片""
946002 ""秘笈殘頁（中）""
946003 ""秘笈殘頁（下）""
946011 ""寶石圖（左）""
946012 ""寶石圖（右）""
946101 ""拳經秘笈""
946111 ""集齊三張殘頁，合成拳經秘笈""
946112 ""集齊寶石圖，合成一階攻擊寶石""
");
    }
}
