public static partial class Tables
{
    // The guild's rows: the guild screens' texts, the guild levels (member cap, deputies, the reputation
    // an upgrade needs), and role levels 11-20 for a grown role (GameServer's "wanderer").
    static void Guild()
    {
        // Each guild activity's name and its one-line description sit 100 ids apart: 15006 the
        // salary goes with 15106, 15007 donating with 15107, and so on through 15010 with 15110.
        // Messages 510022, 510023 and 510116 give the name, introduction and message limits (six,
        // twenty and forty characters) only as text.
        Rows("TextData_C", @"
510001 ""已加入幫會""
228 ""幫會活動""
510052 ""幫會戰""
15006 ""幫會俸祿""
15007 ""捐獻俠客""
15008 ""名師指點""
15009 ""聚義""
15010 ""幫會挑戰""
15106 ""每日依幫會等級領取俸祿""
15107 ""捐助俠客，增加幫會發展度""
15108 ""拜師學藝，領取師父的獎勵""
15109 ""幫眾齊聚，人越多獎勵越多""
15110 ""每週與他幫一較高下""
510008 ""幫會名稱已被使用""
510015 ""請輸入幫會名稱""
510017 ""幫會創建成功""
510019 ""你已被逐出幫會""
510033 ""已將該幫眾逐出幫會""
510022 ""幫會名稱最多六個字""
510023 ""簡介最多二十個字""
510039 ""幫主須先讓位才能退出幫會""
510063 ""編輯公告""
510064 ""閱讀公告""
510065 ""幫主""
510066 ""副幫主""
510067 ""幫眾""
510078 ""確定要退出幫會嗎？""
510108 ""幫主退出後幫會將解散，確定嗎？""
510114 ""幫會發展度不足，無法升級""
510184 ""幫會已達最高等級""
510116 ""留言最多四十個字""
510122 ""幫會名稱含有不能使用的字""
510183 ""你已經有幫會了""
");
        // Read by position, each level gives its GuildDevelope, GuildSecBossNum and
        // GuildMemberNum: 0, 1, 20 at level 1; 1000, 1, 25 at level 2; 3000, 2, 30 at level 3.
        // buschNum (1, 1, 2) and buschMaxNum (1, 2, 2) match texts 512016-512018 (heroes one can
        // donate to) and 512019-512021 (donations a day). At 100 development per donation
        // (activity rows 2-11), 1000 takes ten donations.
        Rows("OrganizeData_C", @"
# GuildLv GuildDevelope GuildSecBossNum GuildMemberNum buschNum buschMaxNum ActivityOpen
1 0 1 20 1 1 1 0
2 1000 1 25 1 2 1 1
3 3000 2 30 2 2 1 1
");
        // The guild activities' rows, read by place (id - 1): 1 the teacher, 2-11 the heroes donated to (the sale whose
        // price is paid, the guild's development and the role's guild money), 22-30 the salary by level, 31-34 the
        // gathering's lucky bags and 35-38 its exp and money by how many gathered, 40 and 41 a building's
        // experience (condition[1]) and guild money for money and for cash.
        Rows("GuildActivityRewardData_C", @"
1 0 0 0 0 0 rewardData.0.kind=Money rewardData.0.parameters.1=500 rewardData.1.kind=Money rewardData.1.parameters.1=300 rewardData.2.kind=Money rewardData.2.parameters.1=200
2 0 0 0 56 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=30 icon=1 rewardString=512066
3 0 0 0 56 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=30 icon=2 rewardString=512066
4 0 0 0 56 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=30 icon=3 rewardString=512066
5 0 0 0 56 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=30 icon=1 rewardString=512066
6 0 0 0 56 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=30 icon=2 rewardString=512066
7 0 0 0 57 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=20 icon=3 rewardString=512066
8 0 0 0 57 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=20 icon=1 rewardString=512066
9 0 0 0 57 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=20 icon=2 rewardString=512066
10 0 0 0 57 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=20 icon=3 rewardString=512066
11 0 0 0 57 0 rewardData.0.kind=GuildDevelop rewardData.0.parameters.1=100 rewardData.1.kind=GuildMoney rewardData.1.parameters.1=20 icon=1 rewardString=512066
12 0 0 0 0 0
13 0 0 0 0 0
14 0 0 0 0 0
15 0 0 0 0 0
16 0 0 0 0 0
17 0 0 0 0 0
18 0 0 0 0 0
19 0 0 0 0 0
20 0 0 0 0 0
21 0 0 0 0 0
22 0 0 Level 10 19 rewardData.0.kind=Money rewardData.0.parameters.1=1000
23 0 0 Level 20 29 rewardData.0.kind=Money rewardData.0.parameters.1=2000
24 0 0 Level 30 39 rewardData.0.kind=Money rewardData.0.parameters.1=3000
25 0 0 Level 40 49 rewardData.0.kind=Money rewardData.0.parameters.1=4000
26 0 0 Level 50 59 rewardData.0.kind=Money rewardData.0.parameters.1=5000
27 0 0 Level 60 69 rewardData.0.kind=Money rewardData.0.parameters.1=6000
28 0 0 Level 70 79 rewardData.0.kind=Money rewardData.0.parameters.1=7000
29 0 0 Level 80 89 rewardData.0.kind=Money rewardData.0.parameters.1=8000
30 0 0 Level 90 99 rewardData.0.kind=Money rewardData.0.parameters.1=9000
31 0 0 0 5 9 rewardData.0.kind=Item rewardData.0.parameters.0=1101 rewardData.0.parameters.1=1
32 0 0 0 10 19 rewardData.0.kind=Item rewardData.0.parameters.0=1101 rewardData.0.parameters.1=2
33 0 0 0 20 29 rewardData.0.kind=Item rewardData.0.parameters.0=1101 rewardData.0.parameters.1=3
34 0 0 0 30 45 rewardData.0.kind=Item rewardData.0.parameters.0=1101 rewardData.0.parameters.1=4
35 0 0 0 5 9 rewardData.0.kind=Money rewardData.0.parameters.1=5
36 0 0 0 10 19 rewardData.0.kind=Money rewardData.0.parameters.1=10
37 0 0 0 20 29 rewardData.0.kind=Money rewardData.0.parameters.1=15
38 0 0 0 30 45 rewardData.0.kind=Money rewardData.0.parameters.1=20
39 0 0 0 0 0
40 0 0 0 0 20 rewardData.0.kind=GuildMoney rewardData.0.parameters.1=10
41 0 0 0 0 60 rewardData.0.kind=GuildMoney rewardData.0.parameters.1=30
");
        // The guild's buildings (Organizebuilding: Id ChuldTab Kind LimitLv BuildLv NeedExp AttributesId BuildValue
        // BuildPicId MainAttribStr SecAttribStr BuildStr): attack and defence halls, levels 1-10, on the main tab.
        Rows("Organizebuilding_C", @"
101 1 1 1 1 50 0 10 1 517101 517102 517103
102 1 1 1 2 100 0 20 1 517101 517102 517103
103 1 1 1 3 150 0 30 1 517101 517102 517103
104 1 1 2 4 200 0 40 1 517101 517102 517103
105 1 1 2 5 250 0 50 1 517101 517102 517103
106 1 1 2 6 300 0 60 1 517101 517102 517103
107 1 1 3 7 350 0 70 1 517101 517102 517103
108 1 1 3 8 400 0 80 1 517101 517102 517103
109 1 1 3 9 450 0 90 1 517101 517102 517103
110 1 1 3 10 500 0 100 1 517101 517102 517103
1101 1 11 1 1 50 0 10 11 517104 517105 517106
1102 1 11 1 2 100 0 20 11 517104 517105 517106
1103 1 11 1 3 150 0 30 11 517104 517105 517106
1104 1 11 2 4 200 0 40 11 517104 517105 517106
1105 1 11 2 5 250 0 50 11 517104 517105 517106
1106 1 11 2 6 300 0 60 11 517104 517105 517106
1107 1 11 3 7 350 0 70 11 517104 517105 517106
1108 1 11 3 8 400 0 80 11 517104 517105 517106
1109 1 11 3 9 450 0 90 11 517104 517105 517106
1110 1 11 3 10 500 0 100 11 517104 517105 517106
");
        // Sale 42 costs 10 cash, the figure text 518029 quotes for its attack boost. Sales 46 and
        // 47 add two more fields, 0 and 5, after their prices of 100 money and 20 cash. These ids
        // differ from the later UISellData_C block's 37, 38, 56 and 57, so each sale has one row.
        Rows("UISellData_C", @"
# the guild challenge's attack buff (EUISell.GuildChallengeAttackBuff), for cash
42 true Cash 10
46 true Money 100 0 5
47 true Cash 20 0 5
");
        // Texts 517101-517106 are the buildings' MainAttribStr, SecAttribStr and BuildStr:
        // 517101-517103 for the attack hall and 517104-517106 for the defence hall. 518049 pads
        // its last two numbers, so 1, 5, 7 and 3 print as 1天 5:07:03. 517017 and 518010 hold the
        // same Lv.{0} format under two ids.
        Rows("TextData_C", @"
517005 ""今日建設 {0}/{1}""
517010 ""經驗 {0}/{1}""
517012 ""建築升級了！""
517015 ""今日建設次數已滿""
517017 ""Lv.{0}""
517035 ""幫會等級不足，無法建設""
517036 ""提升全幫{0}""
517044 ""建設經驗 +{0}""
518010 ""Lv.{0}""
518047 ""尚未配對，沒有名單""
518049 ""{0}天 {1}:{2:00}:{3:00}""
518050 ""戰鬥進行中""
518056 ""本週戰鬥已結束""
518068 ""幫會等級{0}級開放""
518019 ""幫會演武堂加成""
518021 ""交戰中""
518022 ""{0}秒後可復活""
518023 ""可復活""
518024 ""復活""
518025 ""花費10金葉立即復活？""
518026 ""確定""
518027 ""取消""
518028 ""鼓舞""
518029 ""花費10金葉，攻擊提升{0}%？""
518052 ""攻擊 +{0}%""
518066 ""{0}鼓舞了{1}""
518067 ""{0}復活了{1}""
518069 ""鼓舞成功""
518070 ""復活成功""
518071 ""剩餘復活次數：{0}""
517101 ""攻擊""
517102 ""演武堂""
517103 ""攻擊 +{0}""
517104 ""防禦""
517105 ""鐵壁堂""
517106 ""防禦 +{0}""
");
        // The donations' sales (EUISell by the rows' condition[0]), the new round and the teacher bought with cash.
        Rows("UISellData_C", @"
37 true Cash 20
38 true Cash 100
56 true Money 300
57 true Money 200
");
        // The teacher's lucky bags (UIGuildActivity.ShowLucky: 639 bought, 640 joined) and the rewards' names.
        Rows("LuckyBagData_C", @"
639 513030 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=1101 rewards.0.parameters.1=5
640 513031 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=1101 rewards.0.parameters.1=2
");
        // Two ForValueUse items, named by 513032 and 513033 (guild development and guild
        // contribution). Each is its own icon and stacks to 9999, and both ids fit ItemData_C's
        // u16 Id, whose largest value is 65535.
        Rows("ItemData_C", @"
65409 513032 true ForValueUse 65409 stackLimit=9999
65419 513033 true ForValueUse 65419 stackLimit=9999
");
        // The salary texts follow GuildActivityRewardData_C rows 22-30 band by band. For example,
        // row 25's Level 40 49 and 4000 money are 511016 (40-49) and 511026 (4000). The bands and
        // sums are split between the top and the bottom of this block. The gathering texts follow
        // rows 31-38 the same way: 514010-514013 the sign-in counts 5, 10, 20 and 30,
        // 514015-514018 one to four lucky bags, and 514022-514025 bonuses of 5 to 20 percent.
        // 512066 takes a cost, a contribution and a development figure. The donation rows that
        // name it give 100 development and 30 guild money (sale 56, 300 money) or 20 (sale 57, 200
        // money).
        Rows("TextData_C", @"
511001 ""幫會薪資""
511007 ""依等級發放銀兩""
511008 ""聲譽達200""
511009 ""每日領取一次""
511013 ""10-19級""
511014 ""20-29級""
511015 ""30-39級""
511022 ""聲譽200""
511023 ""1000銀兩""
511024 ""2000銀兩""
511025 ""3000銀兩""
511032 ""已領取""
511033 ""等級或聲譽不足，無法領取薪資""
511034 ""領取薪資""
511035 ""我的聲譽：{0}""
512001 ""獎金捐贈""
512007 ""幫會發展與幫貢""
512008 ""加入幫會""
512009 ""捐銀兩給俠客""
512013 ""1級幫會""
512014 ""2級幫會""
512015 ""3級幫會""
512022 ""今日捐贈 {0}/{1}""
512023 ""{0}:{1:00}:{2:00} 後換人""
512024 ""換一批俠客""
512025 ""花費金葉換一批俠客？""
512026 ""確定""
512027 ""取消""
512028 ""今日捐贈次數已滿""
512055 ""捐贈成功""
512056 ""捐贈俠客""
512057 ""捐贈俠客""
512058 ""捐贈俠客""
512059 ""捐贈俠客""
512060 ""捐贈俠客""
512061 ""捐贈俠客""
512062 ""捐贈俠客""
512063 ""捐贈俠客""
512064 ""捐贈俠客""
512065 ""捐贈俠客""
512066 ""花費{0}銀兩，獲得幫貢{1}、幫會發展{2}""
513030 ""師徒禮包""
513031 ""拜師禮包""
513032 ""幫會發展""
513033 ""幫貢""
513001 ""師徒傳功""
513008 ""師徒禮包""
513009 ""加入幫會""
513010 ""師父開課傳功，徒弟拜師學藝""
513004 ""師父：{0}""
513011 ""{0}:{1:00}:{2:00} 後結束""
513012 ""拜師 {0}/{1}""
513013 ""開課 {0}/{1}""
513014 ""開課傳功""
513015 ""拜師學藝""
513016 ""拜師可得：""
513017 ""開課可得：""
513018 ""開課成功""
513019 ""花費{0}金葉開課傳功？""
513023 ""開課需{0}金葉""
513024 ""已有人在開課""
513025 ""不能拜自己為師""
513026 ""{0}開課傳功了！""
514001 ""聚眾喊話""
514004 ""週六日領取福袋""
514006 ""加入幫會""
514008 ""週五簽到""
514026 ""簽到人數：{0}""
514027 ""福袋：{0}""
514028 ""經驗加成：{0}%""
514029 ""銀兩加成：{0}%""
514030 ""簽到""
514031 ""已簽到""
514032 ""領取""
514033 ""已領取""
514036 ""簽到人數不足，沒有福袋可領""
514037 ""{0}已在聚眾喊話簽到""
511016 ""40-49級""
511017 ""50-59級""
511018 ""60-69級""
511019 ""70-79級""
511020 ""80-89級""
511021 ""90-99級""
511026 ""4000銀兩""
511027 ""5000銀兩""
511028 ""6000銀兩""
511029 ""7000銀兩""
511030 ""8000銀兩""
511031 ""9000銀兩""
512016 ""可捐1名俠客""
512017 ""可捐1名俠客""
512018 ""可捐2名俠客""
512019 ""每日捐贈1次""
512020 ""每日捐贈2次""
512021 ""每日捐贈2次""
514010 ""簽到5人""
514011 ""簽到10人""
514012 ""簽到20人""
514013 ""簽到30人""
514015 ""福袋x1""
514016 ""福袋x2""
514017 ""福袋x3""
514018 ""福袋x4""
514019 ""簽到3人""
514020 ""簽到8人""
514022 ""經驗、銀兩+5%""
514023 ""經驗、銀兩+10%""
514024 ""經驗、銀兩+15%""
514025 ""經驗、銀兩+20%""
513021 ""拜師成功！師徒禮包已送到背包""
510003 ""已向多個幫會送出入會申請""
510004 ""已同意對方加入幫會""
510005 ""對方已加入其他幫會""
510009 ""幫會數量已達上限，無法創建""
510024 ""一小時內無法再送出邀請""
510031 ""任命成功""
510032 ""讓位成功""
510034 ""降階成功""
510040 ""退出幫會後一小時內無法創建幫會""
510045 ""幫會人數已滿，無法再收人""
510115 ""幫會公告不可超過40個字""
510177 ""{0}為幫會請來了猛虎小金人！""
510182 ""沒有可以申請的幫會""
510185 ""你已經加入幫會了""
52202 ""對方已不在申請名單中""
52555 ""設定成功""
50128 ""此名稱已有人使用""
50970 ""名稱含有不當字詞""
516014 ""幫貢不足""
516018 ""幫會{0}級可購買""
517037 ""提升全體幫眾的經驗加成""
517038 ""提升全體幫眾的銀兩加成""
");
        // Level 11 doubles level 10's 51200 to 102400. From 12 on, experience is 120000 + (level -
        // 12) x 20000 (level 20: 280000), stamina and energy are 80 + (level - 11) / 2 x 2, and
        // friends are 30 + (level - 11) / 2, using integer division. LVData_C carries the same
        // rule on, so level 21 gets 300000, 90, 90 and 35.
        Rows("LVData_C", @"
11 102400 102400 80 80 30 0
12 120000 120000 80 80 30 0
13 140000 140000 82 82 31 0
14 160000 160000 82 82 31 0
15 180000 180000 84 84 32 0
16 200000 200000 84 84 32 0
17 220000 220000 86 86 33 0
18 240000 240000 86 86 33 0
19 260000 260000 88 88 34 0
20 280000 280000 88 88 34 0
");
    }
}
