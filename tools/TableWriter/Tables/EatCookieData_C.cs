public static partial class Tables
{
    static void EatCookieData_C()
    {
        // The meals start on the hour, at 12:00, 18:00 and 22:00, while row 4 starts at 21:30, the
        // duels' last half hour.
        Table("EatCookieData_C", StructReader.ReadEatCookieDataArray, @"
            id:u8 isOpen:u8 kind:u8 stringID:u32 startTime:u8 endTime:u8", @"
# id isOpen kind stringID startTime(hour) endTime(minute): the meals (noon, evening, night) and the duels' last half hour
1 1 1 611111 12 0
2 1 7 611217 18 0
3 1 8 611218 22 0
4 1 3 80071 21 30
");
    }
}
