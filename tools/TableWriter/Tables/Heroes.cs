/*
 * Heroes() hands the shared Rows writer the tables that one recruitable hero needs: its HeroData
 * row, the items tied to heroes (tokens, permanent and experience pills, and a pill pack with its
 * LuckyBag), the cost formulas, and the skill book's 24 skills. Most rows are literal text: fields
 * are separated by spaces, extra fields are key=value, and a dotted key such as Attributes.2.3
 * indexes into nested arrays. The skill rows and their names are built in code. Most numbers in
 * one table point into another table, so the TextData_C blocks supply the strings these rows cite.
 */
using System.Linq;

public static partial class Tables
{
    // The heroes' jobs: a hero of the Other sect to recruit (attributes at each rank, six skills), each hero's
    // tokens (item 42000 + id), the prices of recruiting, ranking up and the skill book, the heroes' screens' words.
    static void Heroes()
    {
        // The Attributes keys are rank.attribute, giving four ranks of five values each. For
        // example, Attributes.3.0=25 is the first attribute at the fourth rank. Both Relations
        // list hero 4 itself plus one partner (2 or 3), and their DescriptionStrIndex values,
        // 11203 and 11204, are defined in the last TextData_C block.
        Rows("HeroData_C", @"
4 11004 true M_HERO_001 T_HERO_001 M_HERO_001 T_HERO_001 AnimatorIndex=Man Weapon=Sword Radius=50 Height=180 Gender=1 Sect=6 Feature=Attack LowestRank=Normal Attributes.0.0=10 Attributes.0.1=8 Attributes.0.2=6 Attributes.0.3=5 Attributes.0.4=4 Attributes.1.0=14 Attributes.1.1=11 Attributes.1.2=9 Attributes.1.3=7 Attributes.1.4=6 Attributes.2.0=19 Attributes.2.1=15 Attributes.2.2=12 Attributes.2.3=10 Attributes.2.4=8 Attributes.3.0=25 Attributes.3.1=20 Attributes.3.2=16 Attributes.3.3=13 Attributes.3.4=11 SpecialSkillID=1003 SkillIDs.0=1001 SkillIDs.1=1002 SkillIDs.2=1004 SkillIDs.3=1001 SkillIDs.4=1002 SkillIDs.5=1004 AIID=1 IconIndex=4 ExplainStrIndex=11104 Relations.0.DescriptionStrIndex=11203 Relations.0.HeroIDs.0=4 Relations.0.HeroIDs.1=2 Relations.0.AttrEffects.0.kind=8 Relations.0.AttrEffects.0.value=300 Relations.0.AttrEffects.1.kind=15 Relations.0.AttrEffects.1.value=30 Relations.1.DescriptionStrIndex=11204 Relations.1.HeroIDs.0=4 Relations.1.HeroIDs.1=3 Relations.1.AttrEffects.0.kind=11 Relations.1.AttrEffects.0.value=40 Relations.1.AttrEffects.1.kind=8 Relations.1.AttrEffects.1.value=200
");
        // The fifteen permanent pills, 33042 to 33056, cycle effects.2.kind through 2 to 6, so
        // each attribute kind gets three pills. Each pill's effects.3.value runs from 1 to 15, so
        // every pill has its own value. For example, 33047 raises kind 2 by 5 and holds value 6.
        // The experience pills differ only in color and effects.1.value: 150, 500, 1500 or 5000.
        Rows("ItemData_C", @"
42001 14201 true HeroOrder icon=42001 stackLimit=999 color=2 description=14202
# the swordswoman's token: stage 1021's treasure, named by its tip (UIItemDetail lists where an item is got)
42003 14203 true HeroOrder icon=42003 stackLimit=999 color=2 description=14208 tip.0=1021
42004 14204 true HeroOrder icon=42004 stackLimit=999 color=2 description=14205
# the pills: unsold (price 0), so the bag offers them for use; the permanent pills (Consts.Item_RedID; effects[1] Permanent, [2] the attribute and its gain, [3] how many a hero may take and its place in PillsUsed)
33042 14300 true WarriorTonic icon=33042 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=2 effects.2.value=5 effects.3.kind=10 effects.3.value=1 description=14299
33043 14301 true WarriorTonic icon=33043 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=3 effects.2.value=5 effects.3.kind=10 effects.3.value=2 description=14299
33044 14302 true WarriorTonic icon=33044 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=4 effects.2.value=5 effects.3.kind=10 effects.3.value=3 description=14299
33045 14303 true WarriorTonic icon=33045 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=5 effects.2.value=5 effects.3.kind=10 effects.3.value=4 description=14299
33046 14304 true WarriorTonic icon=33046 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=6 effects.2.value=5 effects.3.kind=10 effects.3.value=5 description=14299
33047 14305 true WarriorTonic icon=33047 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=2 effects.2.value=5 effects.3.kind=10 effects.3.value=6 description=14299
33048 14306 true WarriorTonic icon=33048 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=3 effects.2.value=5 effects.3.kind=10 effects.3.value=7 description=14299
33049 14307 true WarriorTonic icon=33049 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=4 effects.2.value=5 effects.3.kind=10 effects.3.value=8 description=14299
33050 14308 true WarriorTonic icon=33050 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=5 effects.2.value=5 effects.3.kind=10 effects.3.value=9 description=14299
33051 14309 true WarriorTonic icon=33051 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=6 effects.2.value=5 effects.3.kind=10 effects.3.value=10 description=14299
33052 14310 true WarriorTonic icon=33052 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=2 effects.2.value=5 effects.3.kind=10 effects.3.value=11 description=14299
33053 14311 true WarriorTonic icon=33053 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=3 effects.2.value=5 effects.3.kind=10 effects.3.value=12 description=14299
33054 14312 true WarriorTonic icon=33054 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=4 effects.2.value=5 effects.3.kind=10 effects.3.value=13 description=14299
33055 14313 true WarriorTonic icon=33055 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=5 effects.2.value=5 effects.3.kind=10 effects.3.value=14 description=14299
33056 14314 true WarriorTonic icon=33056 stackLimit=99 price=0 color=3 effects.1.kind=10 effects.2.kind=6 effects.2.value=5 effects.3.kind=10 effects.3.value=15 description=14299
# a pack of a hero's experience pill (a lucky bag, effects[0] its LuckyBagData, [1] the level it opens at): the bag opens it
# (5-101) into the pill 33003, which UITeamHero lists (Consts.Permanent_ExpPill_Item_Array) and gives a hero
42101 942101 true LuckyBag icon=42101 stackLimit=99 price=0 color=1 effects.0.kind=42101 effects.1.kind=1 description=942102
# the experience pills that UITeamHero offers (Consts.Permanent_ExpPill_Item_Array)
33003 14206 true WarriorTonic icon=33003 stackLimit=99 price=0 color=1 effects.1.kind=9 effects.1.value=150 description=14207
33004 14216 true WarriorTonic icon=33004 stackLimit=99 price=0 color=2 effects.1.kind=9 effects.1.value=500 description=14219
33005 14217 true WarriorTonic icon=33005 stackLimit=99 price=0 color=3 effects.1.kind=9 effects.1.value=1500 description=14219
33006 14218 true WarriorTonic icon=33006 stackLimit=99 price=0 color=4 effects.1.kind=9 effects.1.value=5000 description=14219
");
        // This row's id, 42101, is the value that item 42101's effects.0.kind points at. It reuses
        // that item's name text, 942101, and GetAll hands over its single reward, one 33003.
        Rows("LuckyBagData_C", @"
42101 942101 true GetAll 0 rewards.0.kind=Item rewards.0.parameters.0=33003 rewards.0.parameters.1=1
");
        // Worked from the costs stated in the comment below: ranking up to star 3 costs 300 × 3 =
        // 900, and raising a skill to level 4 costs 300 × 4 = 1200.
        Rows("FormulaData_C", @"
# rank up (EHeroUpgradeType.Upgrade): 300 x star; recruit (Invite): 500 x lowest rank
279 2 0 300
280 2 0 500
# a hero's training (MAlchemyInfo): a try's silver and gold, of its number
237 2 100 20
238 1 5
# a hero's skill a level up (SkillData's CostMoneyFormula, MSkillInfo): 300 x its level
286 2 0 300
");
        // This block supplies the strings cited by the rows above: hero name 11004, hero
        // explanation 11104, item names and descriptions 14201 to 14219 and 942101/942102, pill
        // names 14300 to 14314, and the shared pill description 14299. An id added or changed
        // above needs a matching row here or in one of the later blocks.
        Rows("TextData_C", @"
# a hero's training (MAlchemyInfo, 8-21)
451 ""已達上限""
452 ""提升""
2417 ""各項修練皆已達上限""
2329 ""剩餘修練次數不足""
11004 ""遊方僧""
20055 ""重兵""
20056 ""拳掌""
20057 ""長兵""
20953 ""收集8位俠客：防禦技冷卻縮短5秒""
20954 ""收集12位俠客：防禦技冷卻縮短10秒""
20955 ""收集18位俠客：防禦技冷卻縮短15秒""
20956 ""收集24位俠客：防禦技冷卻縮短20秒""
20957 ""收集30位俠客：防禦技冷卻縮短25秒""
20442 ""剩餘修煉次數：""
20449 ""未解鎖""
20450 ""尚未習得""
20892 ""冷卻時間：""
20893 ""秒""
21044 ""{0}×{1}""
20951 ""重置將返還已投入的{0}點""
20952 ""重置花費：{0}銀兩""
21049 ""是否購買俠客[fbef66]{0}？""
21050 ""花費金葉""
700143 ""{0}服用了{1}，永久提升{2}""
700144 ""此丹藥已達服用上限""
700175 ""尚未擁有{0}，無法使用此秘笈""
11104 ""無門無派的僧人，拳腳功夫了得。""
14201 ""劍客信物""
14202 ""劍客的信物：集滿即可為他升階。""
14204 ""遊方僧信物""
14205 ""遊方僧的信物：集滿即可招募他或為他升階。""
14206 ""俠客經驗丹""
942101 ""俠客經驗丹包""
942102 ""打開可得俠客經驗丹一顆。""
14216 ""良品經驗丹""
14217 ""上品經驗丹""
14218 ""宗師經驗丹""
14219 ""使俠客獲得經驗。""
14300 ""永久丹一""
14301 ""永久丹二""
14302 ""永久丹三""
14303 ""永久丹四""
14304 ""永久丹五""
14305 ""永久丹六""
14306 ""永久丹七""
14307 ""永久丹八""
14308 ""永久丹九""
14309 ""永久丹十""
14310 ""永久丹十一""
14311 ""永久丹十二""
14312 ""永久丹十三""
14313 ""永久丹十四""
14314 ""永久丹十五""
14299 ""永久提升俠客的一項屬性。""
14207 ""使俠客獲得150經驗。""
242 ""俠客""
243 ""我的俠客""
334 ""招募""
5134 ""要用信物招募{0}嗎？""
2282 ""{0}加入了你的隊伍！""
20430 ""全部俠客""
20433 ""升階""
408 ""升階""
2289 ""取得信物""
20504 ""還需要{0}個信物""
5133 ""銀兩不足。""
2233 ""已設定隊長。""
380 ""隊長""
381 ""設為隊長""
388 ""{0}萬銀兩""
80036 ""已加入""
500039 ""等級""
20505 ""戰鬥中""
1002 ""力量""
1003 ""敏捷""
1004 ""體質""
1005 ""智力""
1006 ""精神""
20054 ""其他""
# a hero's sect (Function: ESect ShingTianMen 20049 ... Other 20054) and damage (Normal 20506, External 20507, Internal 20508, Status 20509), the sword's weapon kind 20058
20050 ""風雲谷""
20051 ""無極一宮""
20052 ""獨龍教""
20053 ""玄劍門""
20506 ""普通""
20507 ""外功""
20508 ""內功""
20509 ""異常""
20058 ""刀劍""
1021 ""普通""
1022 ""優秀""
1023 ""絕世""
1024 ""神""
1025 ""傳說""
20435 ""技能""
2195 ""技能等級不可超過俠客等級。""
439 ""學習""
440 ""升級""
448 ""特殊""
20059 ""防禦型""
20060 ""攻擊型""
20061 ""輔助型""
246 ""緣分""
20049 ""擎天門""
20454 ""已啟動""
20455 ""未啟動""
449 ""修練""
21051 ""新俠客""
21052 ""俠客信物""
620035 ""{0}加入了你的隊伍！""
620033 ""{0}已在隊中：卡片轉為他的信物""
");
        // The skill book (UIMysteryScroll): six series of four tiers, each tier after the one before (PreSkillID), the last
        // tiers Consts.MysteryScroll_Series_Final (364 ... 384); tier t learned from level 5, 10, 20, 30 (learnLv).
        string[] series = { "破軍", "鐵壁", "回春", "疾風", "金鐘", "奪魄" }, tiers = { "一", "二", "三", "四" };
        // learnLv is read as learnLv[i % 4], so every series asks for the same levels tier by
        // tier.
        int[] learnLv = { 5, 10, 20, 30 };
        // Each i from 0 to 23 yields skill 361 + i, named by text 21361 + i. i % 4 picks the tier.
        // For example, i = 5 gives skill 366 with text 21366, which needs level 10 and PreSkillID
        // 365. i = 4 gives 365, which needs level 5 and PreSkillID 0, because every first tier has
        // no predecessor. The description text 21400 is defined in the next call.
        Rows("SkillData_C", string.Join("\n", Enumerable.Range(0, 24).Select(i =>
            (361 + i) + " " + (21361 + i) + " Active UseKind=SummonerSpell icon=" + (361 + i) + " UpgradeCond.Level=" + learnLv[i % 4]
            + " UpgradeCond.PreSkillID=" + (i % 4 == 0 ? 0 : 360 + i) + " description=21400")));
        // Names are built as series[i / 4] + "訣·" + tiers[i % 4], with the same i as the skill
        // rows above, so text 21361 + i names skill 361 + i. The generated lines end without a
        // newline. The appended verbatim string begins with a line break, which keeps 21400 on its
        // own row.
        Rows("TextData_C", string.Join("\n", Enumerable.Range(0, 24).Select(i =>
            (21361 + i) + " \"" + series[i / 4] + "訣·" + tiers[i % 4] + "\""))
            + @"
21400 ""秘卷之技""
21014 ""習得{0}""
2069 ""尚未習得此卷""
21045 ""尚未投入點數""
21047 ""需要等級{0}""
9065 ""20級以下可免費重置""
20948 ""剩餘點數：{0}""
20949 ""未達成""
20950 ""已達成""
21054 ""收集{0}位俠客，縮短{1}秒""
");
        // The swordswoman's token and the spearman's token's description; the heroes' relations (HeroData's
        // Relations: the pairs 1-2, 1-3, 2-4, 3-4) by name, and the words of their effects (Function.GetAttributeText: 5000 + kind).
        Rows("TextData_C", @"
14203 ""女劍客信物""
14208 ""女劍客的信物：集滿即可為她升階。""
14209 ""槍客的信物：集滿即可為他升階。""
11202 ""雙劍合璧""
11203 ""槍拳同袍""
11204 ""俠女問禪""
5008 ""生命""
5009 ""外功攻擊""
5011 ""內功攻擊""
5015 ""防禦""
");
}
}
