public static partial class Tables
{
    // The help topics that the screens' question marks open (UITutorial): the hero's pages (UIRoleMoreInfo 8, 9, 11,
    // 53, 54, 55; the system page 54), the smiths (UIMyRoles 57, 59), the pills (UIPermanentRed 58), the gashapon's
    // boxes (UIGashapon's question button, 60), enchanting (UIEnchanting 62); one tab, three pages of five.
    static void TutorialData_C()
    {
        Table("TutorialData_C", StructReader.ReadTutorialDataArray, @"
            ID:u8 Kind:u8 Name:u32 IsOpen:bool Content_Terms:u32 Content_Award:u32 Content:u32", @"
# ID Kind Name IsOpen Content_Terms Content_Award Content
8 Battle 6508 true 0 0 6608
9 Battle 6509 true 0 0 6609
11 Battle 6511 true 0 0 6611
53 Battle 6553 true 6653 0 6654
54 Battle 6554 true 0 0 6655
55 Battle 6555 true 0 0 6656
57 Battle 6557 true 0 0 6657
58 Battle 6558 true 6658 6659 6660
59 Battle 6559 true 0 0 6661
60 Battle 6560 true 0 0 6663
62 Battle 6562 true 0 0 6662
");
        Rows("TextData_C", @"
6007 ""目標：{0}""
6008 ""獎勵：{0}""
6009 ""說明：{0}""
6010 ""無""
6508 ""俠客""
6509 ""裝備""
6511 ""總覽""
6553 ""升階""
6554 ""武學""
6555 ""煉丹""
6557 ""寶石""
6558 ""丹藥""
6559 ""鐵匠""
6560 ""寶箱""
6562 ""附魔""
6608 ""點選俠客，看他的屬性、武學與裝備。""
6609 ""俠客身上六件裝備，各加一種屬性。""
6611 ""一覽全隊俠客的等級與戰力。""
6653 ""集滿俠客的信物""
6654 ""信物集滿即可升階，升階後屬性大增。""
6655 ""武學隨俠客等級升級，消耗銀兩。""
6656 ""以藥材煉成丹藥，給俠客服用。""
6657 ""寶石鑲進裝備的孔，增加屬性。""
6658 ""俠客等級達到丹藥的要求""
6659 ""永久增加俠客屬性""
6660 ""每種丹藥可服用的數量有上限，服滿為止。""
6661 ""鐵匠可強化與鍛造裝備。""
6662 ""附魔為裝備加上額外的屬性。""
6663 ""開啟寶箱可得俠客、信物與物品，十連抽另有保底。""
");
    }
}
