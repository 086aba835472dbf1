using System;

namespace Meldanix.Common
{
    /// <summary>
    /// An enum specifying all possible date/time formats.
    /// </summary>
    public enum DateTimeFormat : long
    {
        /// <summary>
        /// DB Date : YYYY_MM_DD
        /// </summary>
        DbDate = 0,

        /// <summary>
        /// DB Time : HH:MM:SS
        /// </summary>
        DbTime = 1,

        /// <summary>
        /// DB DateTime: YYYY_MM_DD HH:MM:SS
        /// </summary>
        DbDateTime = 2,

        /// <summary>
        /// Dash Date: YYYY-MM-DD
        /// </summary>
        DashDate = 3,

        /// <summary>
        /// Dash DateTime : YYYY-MM-DD 00:00 AM|PM
        /// </summary>
        DashDateTime = 4,

        /// <summary>
        /// Dash DatTime Military : YYYY-MM-DD HH:MM:SS
        /// </summary>
        DashDateTimeMilitary = 5,

        /// <summary>
        /// Slash Date : MM/DD/YYYY
        /// </summary>
        SlashDate = 6,

        /// <summary>
        /// Slash DateTime : MM/DD/YYYY 00:00 AM|PM
        /// </summary>
        SlashDateTime = 7,

        /// <summary>
        /// Slash Date Time Military : MM/DD/YYYY HH:MM:SS
        /// </summary>
        SlashDateTimeMilitaryFormat = 8,

        /// <summary>
        /// Legacy default date format: MON DD, YYYY
        /// </summary>
        LegacyDefaultDateFormat = 9,

        /// <summary>
        /// Legacy default datetime format : MON DD, YYYY 00:00 PM
        /// </summary>
        LegacyDefaultDateTimeFormat = 10,

        /// <summary>
        /// Displpay stamp: YYYY_MM_DD 00:00 AM|PM
        /// </summary>
        DisplayStamp = 11,

        /// <summary>
        /// Long Date: MMMM DD, YYYY
        /// </summary>
        LongDate = 12,

        /// <summary>
        /// System Date: MM/DD/YYYY
        /// </summary>
        SystemDate = 13,

        /// <summary>
        /// System DateTime: MM/DD/YYYY 00:00 AM|PM
        /// </summary>
        SystemDateTime = 14,

        /// <summary>
        /// 12 hour time format: 00:00 AM|PM
        /// </summary>
        TwelveHourTime = 15,

        /// <summary>
        /// System time format: HH:MM:SS
        /// </summary>
        SystemTime = 16,

        /// <summary>
        /// Database slash date format
        /// </summary>
        DbSlashDate = 17,

        /// <summary>
        /// Database no seperator date format
        /// </summary>
        DbNoSeparatorDate = 18,

        /// <summary>
        /// Legacy slash date format
        /// </summary>
        LegacySlashDateFormat = 19,

        /// <summary>
        /// Legacy slash date time format
        /// </summary>
        LegacySlashDateTimeFormat = 20,

        /// <summary>
        /// Database no seperator date time format
        /// </summary>
        DbNoSeparatorDateTime = 21,

        /// <summary>
        /// Database no seperator time format
        /// </summary>
        DbNoSeparatorTime = 22,

        /// <summary>
        /// Database no seperator date time format that ingores seconds
        /// </summary>
        DbNoseparatorDateTimeHourAndMinute = 23,

        /// <summary>
        /// Unknown date/time format - the date/time has been parsed and
        /// it does not conform to a known format.
        /// </summary>
        UnknownDateTimeFormat = -1,
        Date = SlashDate,
        DateOnly = SlashDate,
        DateRoundTrip = 24,
        DateShort = SlashDate,
        DateSortable = 25,
        DateTime = SlashDateTime,
        DateTimeISO = 26,
        DateTimeOfDay = 27,
        DateWithMonthName = 28,
        Default = SystemDateTime,
        Display = 29,
        EUDateTime = 30,
        FileSystem = 31,
        FormattedDateTime = 32,
        FourDigitYear = 33,
        ISO = 34,
        LeadingZeros = 35,
        LocalizedDate = 36,
        LocalizedTime = 37,
        LogFormat = 38,
        LongDateTime = LongDate,
        MilitaryTime = DashDateTimeMilitary,
        NumberDateOnly = 39,
        NumberTimeOnly = 40,
        ReportDate = 41,
        ReportTime = 42,
        SQL = DbDateTime,
        ShortDate = SlashDate,
        ShortDateTime = SlashDateTime,
        ShortTime = SystemTime,
        ThreeCharacterMonth = 43,
        Time = SystemTime,
        TimeSpace = 44,
        TimeSpaceShortNoSeconds = 45,
        UserDateTimeWithSeconds = 46,
        WCF = 47,
        WeekDay = 48,
        XmlTime = 49,
        YYYYhMMhDD = 50,
        YYYYhMMhDDhhhmmhss = 51,
        YearMonthDay = 52,
        YearMonthDayDashedWithTimeSeparatedByTSubDayIndependentOfKind = 53,
        YearMonthDayDashedWithUnspecifiedKind = 54,
        YearMonthDayWithHourAndMillisecondIndependentOfKind = 55,
        YearMonthDayWithUnspecifiedKind = 56,
        ddmmmyy = 57,
        mmddyy = 58,
        DateAndTimeToString = 59,
    }
}
