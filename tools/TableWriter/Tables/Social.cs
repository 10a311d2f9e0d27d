public static partial class Tables
{
    // The social screens' rows: the friends, player card, chat and mail screens' texts, and the horn that a
    // world message uses up (GameServer.WorldHorn).
    static void Social()
    {
        Rows("TextData_C", @"
# friends (UIFriends, Protocol_015_*), the player card (UIPaging)
163 ""加為好友""
174 ""好友""
177 ""取消最愛""
179 ""設為最愛""
180 ""刪除好友""
2304 ""這是你自己的名字""
2305 ""對方已經是你的好友""
2378 ""加入黑名單""
2379 ""解除黑名單""
2418 ""確定要刪除這位好友嗎？""
2420 ""對方不在線上""
2429 ""若要刪除請先到最愛好友列表解除""
2118 ""今日可助戰{0}次""
2295 ""目前沒有可以助戰的俠客""
2333 ""前來助戰！""
31153 ""助戰""
400001 ""已送出好友申請""
400002 ""你的好友已滿""
400003 ""對方的好友已滿""
400008 ""最愛好友最多五位""
400010 ""今天不能再刪除好友了""
400014 ""已贈送{0}位好友精力""
400016 ""目前沒有推薦的好友""
400018 ""已贈送{0}位好友精力""
400019 ""已收取{0}位好友的精力""
440002 ""已加入黑名單""
# chat (Protocol_009_010), voice (MVoiceRecordingMgr)
191 ""加入幫會才能在幫會頻道發言""
197 ""訊息發送失敗""
2235 ""錄音中…""
33001 ""靡音水""
33101 ""可在世界頻道發言一次""
# mail (UILetter, MLetterData, Letter)
113 ""領取""
117 ""刪除""
155 ""信件""
156 ""系統""
158 ""信件內容""
159 ""全部領取""
440003 ""信件 {0}/{1}""
440006 ""沒有可領取的信件""
440007 ""領取成功。""
440014 ""{0}/{1}/{2} {3}:{4} 到期""
");
        Rows("ItemData_C", @"
33001 33001 true Normal icon=1401 stackLimit=999 price=10 color=1 description=33101
");
    }
}
