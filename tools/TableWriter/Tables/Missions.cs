public static partial class Tables
{
    // The daily missions: Sort Mission rows dealt to a role ten at a time (GameServer.Mission.cs), their
    // progress a count of cleared stages (Stage, target Parametric[1]) or the role's experience (Experience,
    // Parametric[0]); Sort Reward rows are the score milestones (11-53), claimed once under their FlagId. An unfinished
    // mission's 前往 opens its GoUI (EUILink: 33 the chapters' screen, UIPuzzle, where stages are cleared and experience won).
    static void Missions()
    {
        Rows("MissionData_C", @"
# Id Seitch Type Name Explanation Sort Reset FlagId Condition ...
1101 1 1 550101 550201 Mission 1 0 Stage Parametric.1=1 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=500 Fraction=20 GoUI=33 ICon=mission_1
1102 1 2 550102 550202 Mission 1 0 Experience Parametric.0=100 Reward.kind=Item Reward.parameters.0=42101 Reward.parameters.1=1 Fraction=20 GoUI=33 ICon=mission_2
1103 1 1 550101 550201 Mission 1 0 Stage Parametric.1=2 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=200 Fraction=10 GoUI=33 ICon=mission_1
1104 1 1 550101 550201 Mission 1 0 Stage Parametric.1=3 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=300 Fraction=10 GoUI=33 ICon=mission_1
1105 1 1 550101 550201 Mission 1 0 Stage Parametric.1=4 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=400 Fraction=10 GoUI=33 ICon=mission_1
1106 1 1 550101 550201 Mission 1 0 Stage Parametric.1=5 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=500 Fraction=10 GoUI=33 ICon=mission_1
1107 1 1 550101 550201 Mission 1 0 Stage Parametric.1=6 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=600 Fraction=10 GoUI=33 ICon=mission_1
1108 1 1 550101 550201 Mission 1 0 Stage Parametric.1=7 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=700 Fraction=10 GoUI=33 ICon=mission_1
1109 1 1 550101 550201 Mission 1 0 Stage Parametric.1=8 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=800 Fraction=10 GoUI=33 ICon=mission_1
1110 1 1 550101 550201 Mission 1 0 Stage Parametric.1=9 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=900 Fraction=10 GoUI=33 ICon=mission_1
1111 1 1 550101 550201 Mission 1 0 Stage Parametric.1=10 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=1000 Fraction=10 GoUI=33 ICon=mission_1
1112 1 1 550101 550201 Mission 1 0 Stage Parametric.1=11 Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=1100 Fraction=10 GoUI=33 ICon=mission_1
1201 1 0 0 0 Reward 0 2506 None Reward.kind=Money Reward.parameters.0=0 Reward.parameters.1=1000 Fraction=20 GoUI=0 ICon=""""
1202 1 0 0 0 Reward 0 2507 None Reward.kind=Item Reward.parameters.0=42101 Reward.parameters.1=2 Fraction=60 GoUI=0 ICon=""""
");
        // a mission's refresh once the free ones are spent (EUISell.BuyMissionReset), whose price UIMission shows
        Rows("UISellData_C", @"
48 true Cash 5
");
        Rows("TextData_C", @"
550101 ""通關關卡""
52309 ""任務已經接滿了""
550052 ""刷新任務""
550053 ""此任務已有進度，刷新後進度將歸零，確定要刷新嗎？""
550007 ""刷新任務需要5金葉，金葉不足，是否前往儲值？""
550022 ""{0}完成任務，獲得{1}積分與{2}""
550102 ""獲得經驗""
550201 ""通關{0}個關卡""
550202 ""獲得{0}經驗""
550044 ""刷新：{0}金葉""
550045 ""剩餘任務：{0}""
550048 ""免費刷新：{0}次""
550023 ""完成任務可得積分與獎勵""
550057 ""今日任務已全部完成""
550025 ""獲得 {0} x{1}""
550059 ""任務完成：完成其他任務可得額外獎勵。""
610008 ""刷新""
346 ""前往""
349 ""領取""
");
    }
}
