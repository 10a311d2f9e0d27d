public static partial class Tables
{
    // The mini-games' opening dialogues, as their code opens them on a first play: the drinking contest 30009
    // (22-15 kind 2), steel 30016 (UISteel), click-add-one 30024 (UIClickAddOne), the eyesight game 30035 (UIEyeSight).
    // The guide girl (NPC 5032) tells what the game asks, the role answers; each row's text has the row's id.
    static void MiniGameIntros()
    {
        Rows("DialogData_C", @"
# m_ID m_Caller(EPortrait) m_NpcDataID m_Name m_Color m_Content m_NextDialog
30009 Designation 5032 12007 0 30009 30010
30010 Designation 5032 12007 0 30010 30011
30011 Designation 5032 12007 0 30011 30012
30012 Player 0 0 1 30012 0
30016 Designation 5032 12007 0 30016 30017
30017 Designation 5032 12007 0 30017 30018
30018 Designation 5032 12007 0 30018 30019
30019 Player 0 0 1 30019 0
30024 Designation 5032 12007 0 30024 30025
30025 Designation 5032 12007 0 30025 30026
30026 Designation 5032 12007 0 30026 30027
30027 Player 0 0 1 30027 0
30035 Designation 5032 12007 0 30035 30036
30036 Designation 5032 12007 0 30036 30037
30037 Designation 5032 12007 0 30037 30038
30038 Player 0 0 1 30038 0
");
        Rows("TextData_C", @"
30009 ""鬥酒：酒一杯杯沿著桌子送來，兩隊前座的酒客各點了一種酒。""
30010 ""看清最前面那杯，點下要這種酒的那一隊：送對了得分，接連送對還有連擊；送錯了要扣分，連擊也斷了。""
30011 ""時間過半，後座的酒客也開始點酒，酒也多了幾種。四十秒內，看你能得多少分！""
30012 ""來，乾了！""
30016 ""百煉成鋼：把一個數字方塊拖到相同數字的方塊上，兩塊便合成大一號的數字。""
30017 ""時間條走完，底下就升起新的一列方塊；方塊越過頂端的邊線，或五分鐘到了，遊戲便結束。""
30018 ""合出的數字越大，得分越高。""
30019 ""看我百煉成鋼！""
30024 ""點點加一：點一下方塊，它的數字就加一。""
30025 ""三個以上相同的數字連在一起便合進點的那塊，再加一；接連合併還有連擊。""
30026 ""點了卻沒有合併，會失去一顆心；五顆心用完，遊戲便結束。一次點出連續的合併，能補回一顆心。""
30027 ""知道了，開始吧！""
30035 ""大俠好眼力：點兩個相同的圖案，若能用轉彎不超過兩次的線連起來，兩個便一起消去。""
30036 ""在時限內消光整盤就進入下一關，剩下的時間越多，獎勵越多；時間用完，遊戲便結束。""
30037 ""找不到時，按提示會替你標出一對。""
30038 ""看我的眼力！""
");
    }
}
