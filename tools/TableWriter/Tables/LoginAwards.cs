public static partial class Tables
{
    // The login award: thirty days of daily gifts (even days doubled from VIP 1), claimed once a day (2-31),
    // and a streak's gift for each day logged in in a row (2-32), open whatever the date.
    static void LoginAwards()
    {
        // Daily rows 1-30 give day x 100 money on each day, except that days divisible by five
        // give one item 42101 instead: day 12 gives 1200 and day 15 gives one 42101. vipLevel is 0
        // on odd days and 1 on even ones. For money, parameters.0 is 0 and parameters.1 the
        // amount; for an item, parameters.0 is the item id and parameters.1 the count. Streak rows
        // 101-107 cover days 1-7 at 50 a day (day 4: 200), all at vipLevel 0, with endTime 2958465
        // where the daily rows have 0. activityId is 0 in every row. Each kind takes its tab and
        // hint texts from 550301/550302 or 550303/550304.
        Rows("DailyLoginReward_C", @"
# Id kind activityId activityTab activityHint startTime endTime days rewardData vipLevel
1 DailyLogin 0 550301 550302 0 0 1 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=100 vipLevel=0
2 DailyLogin 0 550301 550302 0 0 2 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=200 vipLevel=1
3 DailyLogin 0 550301 550302 0 0 3 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=300 vipLevel=0
4 DailyLogin 0 550301 550302 0 0 4 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=400 vipLevel=1
5 DailyLogin 0 550301 550302 0 0 5 rewardData.kind=Item rewardData.parameters.0=42101 rewardData.parameters.1=1 vipLevel=0
6 DailyLogin 0 550301 550302 0 0 6 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=600 vipLevel=1
7 DailyLogin 0 550301 550302 0 0 7 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=700 vipLevel=0
8 DailyLogin 0 550301 550302 0 0 8 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=800 vipLevel=1
9 DailyLogin 0 550301 550302 0 0 9 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=900 vipLevel=0
10 DailyLogin 0 550301 550302 0 0 10 rewardData.kind=Item rewardData.parameters.0=42101 rewardData.parameters.1=1 vipLevel=1
11 DailyLogin 0 550301 550302 0 0 11 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=1100 vipLevel=0
12 DailyLogin 0 550301 550302 0 0 12 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=1200 vipLevel=1
13 DailyLogin 0 550301 550302 0 0 13 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=1300 vipLevel=0
14 DailyLogin 0 550301 550302 0 0 14 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=1400 vipLevel=1
15 DailyLogin 0 550301 550302 0 0 15 rewardData.kind=Item rewardData.parameters.0=42101 rewardData.parameters.1=1 vipLevel=0
16 DailyLogin 0 550301 550302 0 0 16 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=1600 vipLevel=1
17 DailyLogin 0 550301 550302 0 0 17 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=1700 vipLevel=0
18 DailyLogin 0 550301 550302 0 0 18 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=1800 vipLevel=1
19 DailyLogin 0 550301 550302 0 0 19 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=1900 vipLevel=0
20 DailyLogin 0 550301 550302 0 0 20 rewardData.kind=Item rewardData.parameters.0=42101 rewardData.parameters.1=1 vipLevel=1
21 DailyLogin 0 550301 550302 0 0 21 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=2100 vipLevel=0
22 DailyLogin 0 550301 550302 0 0 22 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=2200 vipLevel=1
23 DailyLogin 0 550301 550302 0 0 23 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=2300 vipLevel=0
24 DailyLogin 0 550301 550302 0 0 24 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=2400 vipLevel=1
25 DailyLogin 0 550301 550302 0 0 25 rewardData.kind=Item rewardData.parameters.0=42101 rewardData.parameters.1=1 vipLevel=0
26 DailyLogin 0 550301 550302 0 0 26 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=2600 vipLevel=1
27 DailyLogin 0 550301 550302 0 0 27 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=2700 vipLevel=0
28 DailyLogin 0 550301 550302 0 0 28 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=2800 vipLevel=1
29 DailyLogin 0 550301 550302 0 0 29 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=2900 vipLevel=0
30 DailyLogin 0 550301 550302 0 0 30 rewardData.kind=Item rewardData.parameters.0=42101 rewardData.parameters.1=1 vipLevel=1
101 ContinueLogin 0 550303 550304 0 2958465 1 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=50 vipLevel=0
102 ContinueLogin 0 550303 550304 0 2958465 2 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=100 vipLevel=0
103 ContinueLogin 0 550303 550304 0 2958465 3 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=150 vipLevel=0
104 ContinueLogin 0 550303 550304 0 2958465 4 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=200 vipLevel=0
105 ContinueLogin 0 550303 550304 0 2958465 5 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=250 vipLevel=0
106 ContinueLogin 0 550303 550304 0 2958465 6 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=300 vipLevel=0
107 ContinueLogin 0 550303 550304 0 2958465 7 rewardData.kind=Money rewardData.parameters.0=0 rewardData.parameters.1=350 vipLevel=0
");
        // 550026 and 153 take an item's name and count as {0} x{1}. 148's countdown pads each part
        // to two digits, so 1, 5 and 9 print as 01:05:09.
        Rows("TextData_C", @"
550301 ""每日登入""
550302 ""每天登入都可以領取一份禮物""
550303 ""連續登入""
550304 ""連續登入的每一天都可以領取禮物""
550024 ""背包已滿，禮物已寄到信箱""
550026 ""VIP加贈：{0} x{1}""
550035 ""今天的禮物已經領取過了""
550036 ""今天沒有禮物""
550037 ""請先成為VIP""
550038 ""領取失敗""
# the VIP mark on an award day's frame (UIItemFrame.SetVIP: the day's VIP level, which takes its gift again)
146 ""VIP{0}雙倍""
148 ""下次領取 {0:00}:{1:00}:{2:00}""
153 ""今日獎勵：{0} x{1}""
");
    }
}
