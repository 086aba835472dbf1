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

        /// <summary>
        /// EU date time: DD/MM/YYYY HH:MM:SS
        /// </summary>
        EUDateTime = 24,

        /// <summary>
        /// ISO 8601 date time: YYYY-MM-DDTHH:MM:SS
        /// </summary>
        ISO = 25,

        /// <summary>
        /// Hyphenated date time: YYYY-MM-DD-HH-MM-SS
        /// </summary>
        YYYYhMMhDDhhhmmhss = 26,

        /// <summary>
        /// Day, three character month, two digit year: DDMONYY
        /// </summary>
        ddmmmyy = 27,

        /// <summary>
        /// Two digit month, day and year: MMDDYY
        /// </summary>
        mmddyy = 28,

        /// <summary>
        /// Short time without seconds from the culture, e.g. 0:00 AM|PM
        /// </summary>
        TimeSpaceShortNoSeconds = 29,

        /// <summary>
        /// No separator date time with milliseconds: YYYYMMDDHHMMSSfff
        /// </summary>
        YearMonthDayWithHourAndMillisecondIndependentOfKind = 30,

        /// <summary>
        /// Month and year from the culture (its year month pattern), e.g. December 2026
        /// </summary>
        MonthYear = 31,

        /// <summary>
        /// Medium date with the abbreviated month name, e.g. Dec 14, 2026
        /// </summary>
        LocalMediumDate = 32,

        /// <summary>
        /// The culture's short date, as SystemDate.
        /// </summary>
        LocalShortDate = SystemDate,

        /// <summary>
        /// ODBC's canonical date time, YYYY-MM-DD HH:MM:SS, as DbDateTime.
        /// </summary>
        ODBC = DbDateTime,
        DateAndTimeToString = SystemDateTime,
        DateRoundTrip = DbDateTime,
        DateSortable = DbDateTime,
        DateTimeISO = ISO,
        DateTimeOfDay = DbDateTime,
        DateWithMonthName = LongDate,
        Display = SystemDateTime,
        FileSystem = DbDate,
        FormattedDateTime = SystemDateTime,
        LocalizedDate = SystemDate,
        LocalizedTime = SystemTime,
        LogFormat = SystemDateTime,
        NumberDateOnly = SystemDate,
        NumberTimeOnly = SystemTime,
        ReportDate = SystemDate,
        ReportTime = SystemTime,
        UserDateTimeWithSeconds = SystemDateTime,
        WCF = DbDate,
        XmlTime = DbTime,
        YYYYhMMhDD = DbDate,
        YearMonthDay = DbNoSeparatorDate,
        YearMonthDayDashedWithTimeSeparatedByTSubDayIndependentOfKind = ISO,
        YearMonthDayDashedWithUnspecifiedKind = DbDate,
        YearMonthDayWithUnspecifiedKind = DbNoSeparatorDate,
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
        // The culture's time with seconds (its long time pattern).
        ShortTimeAndSeconds = SystemTime,
        ShortDateAndTime = SystemDateTime,
        LocalDate = SystemDate,
        FullTime = SystemTime,
        Storage = DbDate,
        Long = LongDate,
        DateStandard = SystemDate,
        DateTimeLongStandard = SystemDateTime,
        // The workflow property increment's human-readable date and time (the culture's).
        DotNetHumanReadable = SystemDateTime,
        // The batch form values' normalized formats: a date with no time (YYYYMMDD), and the full
        // date and time to the millisecond (YYYYMMDDHHMMSSfff).
        NoTime = DbNoSeparatorDate,
        FullDateMillisec = YearMonthDayWithHourAndMillisecondIndependentOfKind,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        IECTASK_DB = 33,
        IECTASK_DB_DATETIME = 34,
    }
}
