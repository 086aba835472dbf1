using System;

namespace Meldanix.Common.Core.Scheduler.Flags {
    /// <summary>
    /// The day bits of a schedule item's two day-of-month words: days 1 to 16 are bits 0 to 15 of
    /// the first word, days 17 to 31 bits 0 to 14 of the second, whose bit 15 marks the last day
    /// of the month (of February, in the annual words).
    /// </summary>
    [Flags]
    public enum DayOfMonthFlags {
        oneOfMonth = 0x1,
        secondOfMonth = 0x2,
        thirdOfMonth = 0x4,
        fourthOfMonth = 0x8,
        fifthOfMonth = 0x10,
        sixthOfMonth = 0x20,
        seventhOfMonth = 0x40,
        eigthOfMonth = 0x80,
        ninthOfMonth = 0x100,
        tenthOfMonth = 0x200,
        eleventhOfMonth = 0x400,
        twelfthOfMonth = 0x800,
        thirteenthOfMonth = 0x1000,
        fourteenthOfMonth = 0x2000,
        fifteenthOfMonth = 0x4000,
        sixteenthOfMonth = 0x8000,
        seventeenthOfMonth = 0x1,
        eighteenthOfMonth = 0x2,
        nineteenthOfMonth = 0x4,
        twentiethOfMonth = 0x8,
        twentyfirstOfMonth = 0x10,
        twentysecondOfMonth = 0x20,
        twentythirdOfMonth = 0x40,
        twentyfourthOfMonth = 0x80,
        twentyfifthOfMonth = 0x100,
        twentysixthOfMonth = 0x200,
        twentyseventhOfMonth = 0x400,
        twentyeighthOfMonth = 0x800,
        twentyninthOfMonth = 0x1000,
        thirtyOfMonth = 0x2000,
        thirtyfirstOfMonth = 0x4000,
        LastDayOfMonth = 0x8000,
        FebLastday = LastDayOfMonth,
    }
}
