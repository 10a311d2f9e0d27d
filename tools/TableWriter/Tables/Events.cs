public static partial class Tables
{
    // The leaderboard (issue 26, UILeaderboard): the first tab's level and heroes boards, the second's silver; the game
    // server stand-in ranks its roles by the value that each board names (GameServer.Rank.cs). VIP 1's privileges and
    // the VIP gifts' buttons (UIDeposit).
    static void Events()
    {
        Rows("LeaderboardData_C", @"
# Id group RankKind RankName RankInfo ValueInfo StartTime EndTime
1 1 1 500101 500201 500301
2 1 2 500102 500202 500302
3 2 1 500103 500203 500303
");
        Rows("TextData_C", @"
500001 ""Hall of Fame""
500004 ""Ranked by the server every few minutes""
500007 ""Strength""
500008 ""Wealth""
500009 ""Arena""
500010 ""Guilds""
500011 ""Events""
500012 ""Others""
500101 ""Level""
500102 ""Heroes""
500103 ""Silver""
500201 ""Level:""
500202 ""Heroes:""
500203 ""Silver:""
500301 ""The roles of the highest level""
500302 ""The roles with the most heroes""
500303 ""The roles with the most silver""
640201 ""VIP 1：競技場每日挑戰3次，體力每日可買2次""
621063 ""領取VIP{0}禮包""
621064 ""購買禮包""
225 ""一般活動""
226 ""PVP活動""
227 ""介面活動""
550001 ""{0:00}:{1:00} ~ {2:00}:{3:00}""
550002 ""剩餘次數 {0}/{1}""
550003 ""活動尚未開啟""
550039 ""{0}級開啟""
15004 ""奪寶""
15014 ""英雄吃漢堡""
15104 ""搶奪寶物碎片，合成稀世珍寶""
15114 ""眼明手快，吃得越多分數越高""
");
    }
}
