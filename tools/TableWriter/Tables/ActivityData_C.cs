public static partial class Tables
{
    /// <summary>
    /// Declares the activity table's layout in the order its reader takes the fields. ActivityNeed
    /// and each of the four rewards are a kind byte with two u32 parameters, and weekFlag is a
    /// one-byte group. The start and end are separate bytes for year, month, day, hour and minute,
    /// and PicID ends the record as a string. As in the other tables, a Money reward keeps its
    /// amount in parameters.1, and an Item reward keeps its item id in parameters.0 and its count
    /// in parameters.1. So row 3 pays 500 silver, one 42101, 2000 silver and then two 42101.
    /// </summary>
    static void ActivityData_C()
    {
        // Rows set Id, available, name, activityKind, requireLv and timesLimit by position and the
        // rest by name. weekFlag.flag=127 sets all seven low bits. endYear=99 becomes 2099 through
        // the screen's 2000 + endYear, with 1, 3 and 4 to 10 ending at 23:59 and 12, 13 and 17 at
        // hour 0. Keys 5, 11 and 18 are unavailable and have a zero name. Keys 14 to 16 take names
        // 15015 to 15017, which are Arena's three arena titles, while 17 takes 15014. A name and
        // description id therefore follows the game rather than the key.
        Table("ActivityData_C", StructReader.ReadActivityDataArray, @"
            Id:u8 available:u8 name:u32 activityKind:u8 requireLv:u16 timesLimit:u8 UiSellId:u16
            leaderboardId:u8 ShowInfo:u32 ActivityNeed:{kind:u8 parameters:2*u32} parameter:5*u16 startDays:u8
            durationDays:u8 weekFlag:{flag:u8} startYear:u8 startMonth:u8 startDay:u8 startHour:u8
            startMinute:u8 endYear:u8 endMonth:u8 endDay:u8 endHour:u8 endMinute:u8 descriptionText:u32
            rewards:4*{kind:u8 parameters:2*u32} PicID:str", @"
# UIActivity's tabs list the open rows of their kind on the days of weekFlag (all day): 1 and 3 on the
# first, 4 (from level 30) on the PVP one, the mini-games 12, 13 and 17 on the game (interface) one.
# Id (EActivityType: 1 siege, 2 martial contest, 3 drinking contest, 19 daily challenge; the start-game reply reads 1, 2, 3 and 19, each level-up 1 and 3) available name activityKind requireLv timesLimit ...
1 1 15001 Normal 10 1 weekFlag.flag=127 endYear=99 endHour=23 endMinute=59 descriptionText=15101 PicID=""ACTIVITY_PIC_01""
2 1 15002 War 15 1 descriptionText=15102 PicID=""ACTIVITY_PIC_02""
# the drinking contest (3) pays its rewards by quarters of its score bar
3 1 15003 Normal 5 3 weekFlag.flag=127 endYear=99 endHour=23 endMinute=59 descriptionText=15103 rewards.0.kind=Money rewards.0.parameters.1=500 rewards.1.kind=Item rewards.1.parameters.0=42101 rewards.1.parameters.1=1 rewards.2.kind=Money rewards.2.parameters.1=2000 rewards.3.kind=Item rewards.3.parameters.0=42101 rewards.3.parameters.1=2 PicID=""ACTIVITY_PIC_03""
# the town (ActivityRedDot.UpActivityRedDot) reads keys 1 to the row count, into 18 red-dot slots: the rest of 4-18 (not open
# here) close the gaps, and 19 is a guild activity, whose slot the loop skips
4 1 15004 PVP 30 2 ActivityNeed.parameters.1=2 weekFlag.flag=127 endYear=99 endHour=23 endMinute=59 descriptionText=15104 PicID=""ACTIVITY_PIC_04""
5 0 0 PVP 0 0
# the guild's activities (UISociety's party tab: the salary, the donations, the teacher, the gathering; they open
# UIGuildActivity) and its challenge (the war tab: UIGuildChallengeMain), every day
6 1 15006 Guild 10 1 weekFlag.flag=127 endYear=99 endHour=23 endMinute=59 descriptionText=15106 PicID=""ACTIVITY_PIC_06""
7 1 15007 Guild 10 1 weekFlag.flag=127 endYear=99 endHour=23 endMinute=59 descriptionText=15107 PicID=""ACTIVITY_PIC_07""
8 1 15008 Guild 10 1 weekFlag.flag=127 endYear=99 endHour=23 endMinute=59 descriptionText=15108 PicID=""ACTIVITY_PIC_08""
9 1 15009 Guild 10 1 weekFlag.flag=127 endYear=99 endHour=23 endMinute=59 descriptionText=15109 PicID=""ACTIVITY_PIC_09""
10 1 15010 War 10 1 weekFlag.flag=127 endYear=99 endHour=23 endMinute=59 descriptionText=15110 PicID=""ACTIVITY_PIC_10""
11 0 0 Normal 0 0
# the mini-games, in the game tab (UIMain.OnClickOpenUI: UIActivity_Game opens EActivityTag.Interface): steel (twenty), click-add-one and the eyesight game, every day (weekFlag; the activity screen lists a row by it and by its end year, which it compares as 2000 + endYear), three times, their rewards by the score bar's bands
12 1 15012 Interface 5 3 weekFlag.flag=127 endYear=99 endHour=0 descriptionText=15112 rewards.0.kind=Money rewards.0.parameters.1=500 rewards.1.kind=Item rewards.1.parameters.0=42101 rewards.1.parameters.1=1 rewards.2.kind=Money rewards.2.parameters.1=2000 rewards.3.kind=Item rewards.3.parameters.0=42101 rewards.3.parameters.1=2 PicID=""ACTIVITY_PIC_12""
13 1 15013 Interface 5 3 weekFlag.flag=127 endYear=99 endHour=0 descriptionText=15113 rewards.0.kind=Money rewards.0.parameters.1=500 rewards.1.kind=Item rewards.1.parameters.0=42101 rewards.1.parameters.1=1 rewards.2.kind=Money rewards.2.parameters.1=2000 rewards.3.kind=Item rewards.3.parameters.0=42101 rewards.3.parameters.1=2 PicID=""ACTIVITY_PIC_13""
# the arenas (EActivityType.Arena3/6/9) open all day, no challenge cooldown, their tries refilled by UISellData 28, 30 and 31
14 1 15015 Arena 1 2 UiSellId=28 parameter.0=0 parameter.1=60 endHour=0 descriptionText=15115 PicID=""ACTIVITY_PIC_14""
15 1 15016 Arena 1 2 UiSellId=30 parameter.0=0 parameter.1=60 endHour=0 descriptionText=15116 PicID=""ACTIVITY_PIC_15""
16 1 15017 Arena 1 2 UiSellId=31 parameter.0=0 parameter.1=60 endHour=0 descriptionText=15117 PicID=""ACTIVITY_PIC_16""
# the eyesight (HeroEatHamburger: 17, as UIMatching.SendTodayScore asks for its record)
17 1 15014 Interface 5 3 weekFlag.flag=127 endYear=99 endHour=0 descriptionText=15114 rewards.0.kind=Money rewards.0.parameters.1=500 rewards.1.kind=Item rewards.1.parameters.0=42101 rewards.1.parameters.1=1 rewards.2.kind=Money rewards.2.parameters.1=2000 rewards.3.kind=Item rewards.3.parameters.0=42101 rewards.3.parameters.1=2 PicID=""ACTIVITY_PIC_17""
18 0 0 Guild 0 0
19 1 15019 Guild 20 1 descriptionText=15119 PicID=""ACTIVITY_PIC_19""
");
    }
}
