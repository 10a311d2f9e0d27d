public static partial class Tables
{
    // The Tensha pills (UITenshaDan, GameServer.Society.cs): the pill, the drum bag that collecting one gives
    // (a lucky bag of silver), and the screen's texts.
    static void Society()
    {
        Rows("ItemData_C", @"
33057 2365 true Normal icon=33057 stackLimit=999 price=0 color=Purple description=2366
40163 2367 true LuckyBag icon=40163 stackLimit=999 color=Blue effects.0.kind=40163 effects.1.kind=1 description=2376
");
        Rows("LuckyBagData_C", @"
40163 2367 true GetAll 0 rewards.0.kind=Money rewards.0.parameters.1=200
");
        Rows("TextData_C", @"
520 ""使用{0}個""
521 ""今日還可使用{0}次""
522 ""次數恢復：""
2348 ""天下鼓""
2356 ""多謝大俠助力！""
2357 ""{0}分""
2358 ""今日已領取{0}/100個""
2360 ""{0}擂響了天下鼓{1}次，快去領取擂鼓寶袋！""
2361 ""今日使用次數已滿""
2362 ""領取成功""
2363 ""今日最多還能領取{0}個，多出的將會失去，確定領取嗎？""
2364 ""今日領取已達上限""
2365 ""天下丹""
2366 ""擂響天下鼓，城中俠客皆可領取擂鼓寶袋。""
2367 ""擂鼓寶袋""
2376 ""打開可得200銀兩。""
2349 ""前往鎮江城的天下鼓，使用天下丹擂鼓嗎？""
2350 ""走到天下鼓旁，使用天下丹擂鼓嗎？""
2351 ""前往""
2352 ""有人擂響了天下鼓，前往鎮江城領取擂鼓寶袋嗎？""
2353 ""有人擂響了天下鼓，走到鼓旁領取擂鼓寶袋嗎？""
10508 ""城門外就是鎮江城，去擂台見識一下吧！""
12210 ""天下鼓""
12211 ""俠客商人""
");
        // The town's lesson of the arena (RookieGuideMgr's IntoDaDou_01_FindDoor, 103: from level 14 the camera shows
        // the way to the city), one flag; the drum's town button waits for it (MTenshaDanData.CheckPlayerlevel).
        Rows("RookieGuideData_C", @"
103 103 GuideKind=MGirlDialog MaskAlpha=128 DialogIfo.0.Context.ContextID=10508
");
        // The city's drum (EInterFaceKind.UITenshaDan), which the town button's way leads to (MTenshaDanData.GoToDrum),
        // and beside it the unseen warrior seller (DirectPurchaseWarriorFeatures: none on sale), whom the role faces
        // and nears to beat the drum (UIMain.TenShaDanRoleAtk).
        Rows("NpcStageData_C", @"
2014 116 12210 0 Exchange mode=NoAttack faction=1 hpBarCount=1
2015 117 12211 0 Exchange mode=NoAttack faction=1 hpBarCount=1
");
        Rows("NpcData_C", @"
116 12210 true M_NPC_116 T_NPC_116 Man None icon=116 scale=100 radius=50 height=180 AIID=14 grow=103
117 12211 true M_NPC_117 T_NPC_117 Man None icon=117 scale=100 radius=50 height=180 AIID=15 grow=103
");
        Rows("UINpcData_C", @"
14 2 200 200 200 0 100 0 100 Method=UITenshaDan
15 1 200 200 200 0 100 0 100 Method=DirectPurchaseWarriorFeatures
");
    }
}
