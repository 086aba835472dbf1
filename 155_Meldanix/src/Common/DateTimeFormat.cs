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
        RawDate = DbNoSeparatorDate,

        /// <summary>
        /// Unknown date/time format - the date/time has been parsed and
        /// it does not conform to a known format.
        /// </summary>
        UnknownDateTimeFormat = -1,
        DateAndTimeToString = 24,
        DateRoundTrip = 25,
        DateSortable = 26,
        DateTimeISO = 27,
        DateTimeOfDay = 28,
        DateWithMonthName = 29,
        Display = 30,
        EUDateTime = 31,
        FileSystem = 32,
        FormattedDateTime = 33,
        FourDigitYear = 34,
        ISO = 35,
        LeadingZeros = 36,
        LocalizedDate = 37,
        LocalizedTime = 38,
        LogFormat = 39,
        NumberDateOnly = 40,
        NumberTimeOnly = 41,
        ReportDate = 42,
        ReportTime = 43,
        ThreeCharacterMonth = 44,
        TimeSpace = 45,
        TimeSpaceShortNoSeconds = 46,
        UserDateTimeWithSeconds = 47,
        WCF = 48,
        WeekDay = 49,
        XmlTime = 50,
        YYYYhMMhDD = 51,
        YYYYhMMhDDhhhmmhss = 52,
        YearMonthDay = 53,
        YearMonthDayDashedWithTimeSeparatedByTSubDayIndependentOfKind = 54,
        YearMonthDayDashedWithUnspecifiedKind = 55,
        YearMonthDayWithHourAndMillisecondIndependentOfKind = 56,
        YearMonthDayWithUnspecifiedKind = 57,
        ddmmmyy = 58,
        mmddyy = 59,
        Date = SlashDate,
        DateOnly = SlashDate,
        DateShort = SlashDate,
        DateTime = SlashDateTime,
        Default = SystemDateTime,
        LongDateTime = LongDate,
        MilitaryTime = DashDateTimeMilitary,
        SQL = DbDateTime,
        ShortDate = SlashDate,
        ShortDateTime = SlashDateTime,
        ShortTime = SystemTime,
        Time = SystemTime,
        IsoCompactDate = DbNoSeparatorDate,
        ShortNoSeperator = DbNoSeparatorDate,
    }
}
