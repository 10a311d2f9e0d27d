public static partial class Tables
{
    // Issue 24's Tensha pills (UITenshaDan, GameServer.Society.cs): the pill, the drum bag that collecting one gives
    // (a lucky bag of silver), and the screen's texts.
    static void Society()
    {
        Rows("ItemData_C", @"
33057 2365 true Normal icon=33057 stackLimit=999 price=0 color=Purple description=2366
40163 2367 true LuckyBag icon=40163 stackLimit=999 color=Blue effects.0.kind=40163 effects.1.kind=1 description=2368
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
2368 ""打開可得200銀兩。""
");
    }
}
