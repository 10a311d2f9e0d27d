public static partial class Tables
{
    // The leaderboard (UILeaderboard): the first tab's level and heroes boards, the second's silver; the game
    // server stand-in ranks its roles by the value that each board names (GameServer.Rank.cs). VIP 1's privileges and
    // the VIP gifts' buttons (UIDeposit).
    static void Events()
    {
        // The newcomers' welfare (UIWelfare, MallEventData MainKind 6): the gifts of the server's first and second day
        // (TargetKind 0) and of levels 20 and 30 (TargetKind 2), each claimed once under its TagID flag (9-56). A row's
        // Days is its first day and its title, 611027 + Days (MWelfare_Data.SetData): the level gifts open on days 3 and
        // 4 under their goal's titles.
        Rows("MallEventData_C", @"
# Id Open MainKind Days TargetKind TargetNum welfaredata TagKind TagID
601 true 6 1 0 0 welfaredata.0.Item_ID=42101 welfaredata.0.Item_Count=1 TagID=2701
602 true 6 2 0 0 welfaredata.0.Item_ID=42101 welfaredata.0.Item_Count=2 TagID=2702
611 true 6 3 2 20 welfaredata.0.Item_ID=42101 welfaredata.0.Item_Count=3 TagID=2711
612 true 6 4 2 30 welfaredata.0.Item_ID=42101 welfaredata.0.Item_Count=5 TagID=2712
");
        Rows("LeaderboardData_C", @"
# Id group RankKind RankName RankInfo ValueInfo StartTime EndTime
1 1 1 500101 500201 500301
2 1 2 500102 500202 500302
3 2 1 500103 500203 500303
# the arenas' ladders (Leaderboard.Send_Leaderboard, UIArena's ranking button): the third tab
12 3 1 500104 500204 500304
13 3 2 500105 500205 500305
14 3 3 500106 500206 500306
");
        Rows("TextData_C", @"
500001 ""名人堂""
500004 ""伺服器每隔幾分鐘重新排名""
500007 ""實力""
500008 ""財富""
500009 ""競技場""
500010 ""幫會""
500011 ""活動""
500012 ""其他""
500101 ""等級""
500102 ""俠客""
500103 ""銀兩""
500201 ""等級：""
500202 ""俠客：""
500203 ""銀兩：""
500301 ""等級最高的角色""
500302 ""俠客最多的角色""
500303 ""銀兩最多的角色""
500104 ""三人競技""
500105 ""六人競技""
500106 ""九人競技""
500204 ""戰力：""
500205 ""戰力：""
500206 ""戰力：""
500304 ""三人競技場的名次""
500305 ""六人競技場的名次""
500306 ""九人競技場的名次""
640201 ""VIP 1：競技場每日挑戰3次，體力每日可買2次""
621063 ""領取VIP{0}禮包""
621064 ""購買禮包""
225 ""一般活動""
114 ""已領取""
611021 ""開服福利""
611022 ""每日登入""
611023 ""通關獎勵""
611024 ""戰力提升""
611025 ""等級提升""
611026 ""儲值消費""
611027 ""限時特價""
611028 ""第一天""
611029 ""第二天""
611030 ""20級禮包""
611031 ""30級禮包""
611043 ""累計消費{0}金葉""
611044 ""累計儲值{0}金葉""
611046 ""戰力達到{0}""
611047 ""通關""
611142 ""第{0}章 ""
611143 ""普通""
611144 ""困難""
611145 ""英雄""
611148 ""此特價商品已購買過了""
38218 ""每天""
38219 ""每週""
38386 ""一""
38387 ""二""
38388 ""三""
38389 ""四""
38390 ""五""
38391 ""六""
38392 ""日""
38684 ""全天""
38223 ""請於{0}分鐘後再來""
38224 ""請於{0}秒後再來""
560005 ""本次獲得獎勵""
560069 ""本次獲得獎勵""
560104 ""第{0}關""
560105 ""雙倍中 {0}""
560106 ""提示 x{0}""
560107 ""重排 x{0}""
560108 ""雙倍 x{0}""
611045 ""等級達到{0}級""
611058 ""尚未達成領取條件""
611060 ""已經領取過了""
611075 ""已儲值：{0}""
611081 ""已消費：{0}""
611112 ""開""
611113 ""服""
611114 ""特""
611115 ""價""
611116 ""開服限時特價""
611117 ""距離結束 {0} 天 {1}:{2}""
611118 ""折扣剩餘 {0} 天 {1}:{2}""
611147 ""特價已結束""
611119 ""開服第一天登入禮""
611120 ""開服第二天登入禮""
611149 ""領取成功""
611150 ""領取失敗""
226 ""PVP活動""
227 ""介面活動""
550001 ""{0:00}:{1:00} ~ {2:00}:{3:00}""
550002 ""剩餘次數 {0}/{1}""
550051 ""開放至次日""
550003 ""活動尚未開啟""
550039 ""{0}級開啟""
15004 ""奪寶""
15014 ""大俠好眼力""
15104 ""搶奪寶物碎片，合成稀世珍寶""
15114 ""眼明手快，連起相同的方塊，消得越多分數越高""
15012 ""百煉成鋼""
15013 ""點點加一""
15112 ""合併相同的方塊，合出越大的數字分數越高""
15113 ""點擊數字加一，三個相同的數字相連即可合併""
# the mini-games' names and their titles' conditions on the score and title screens (UIScores_Activities, UIStar_Activities:
# pinjiu, steel, click-add-one, eyesight; the titles are achievements of the game's score or combination)
305 ""鬥酒""
239 ""鬥酒分數達標即可獲得稱號""
352 ""百煉成鋼""
560002 ""合成指定的方塊即可獲得稱號""
435 ""點點加一""
384 ""點點加一分數達標即可獲得稱號""
523 ""大俠好眼力""
230 ""眼力分數達標即可獲得稱號""
# the mini-games' pause box (UISteel, UIClickAddOne, UIMatching, UIActivity_Pinjiu): title, text, the leave button (the other is 112)
370 ""暫停""
368 ""遊戲暫停中，確定要離開嗎？""
369 ""離開""
");
    }
}
