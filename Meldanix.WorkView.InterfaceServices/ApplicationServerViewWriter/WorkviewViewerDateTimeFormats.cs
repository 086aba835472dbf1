namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Provides the locale specific date time formats.
    /// </summary>
    internal enum WorkviewViewerDateTimeFormats
    {
        /// <summary>
        /// Locale specific date AbbreviatedDayNames.
        /// </summary>
        AbbreviatedDayNames = 0,

        /// <summary>
        /// Locale specific date AbbreviatedMonthGenitiveNames.
        /// </summary>
        AbbreviatedMonthGenitiveNames = 1,

        /// <summary>
        /// Locale specific date AbbreviatedMonthNames.
        /// </summary>
        AbbreviatedMonthNames = 2,

        /// <summary>
        /// Locale specific date AMDesignator.
        /// </summary>
        AMDesignator = 3,

        /// <summary>
        /// Locale specific date Calendar.
        /// </summary>
        Calendar = 4,

        /// <summary>
        /// Locale specific date CalendarWeekRule.
        /// </summary>
        CalendarWeekRule = 5,

        /// <summary>
        /// Locale specific date DateSeparator.
        /// </summary>
        DateSeparator = 6,

        /// <summary>
        /// Locale specific date DayNames.
        /// </summary>
        DayNames = 7,

        /// <summary>
        /// Locale specific date FirstDayOfWeek.
        /// </summary>
        FirstDayOfWeek = 8,

        /// <summary>
        /// Locale specific date FullDateTimePattern.
        /// </summary>
        FullDateTimePattern = 9,

        /// <summary>
        /// Locale specific date LongDatePattern.
        /// </summary>
        LongDatePattern = 10,

        /// <summary>
        /// Locale specific date LongTimePattern.
        /// </summary>
        LongTimePattern = 11,

        /// <summary>
        /// Locale specific date MonthDayPattern.
        /// </summary>
        MonthDayPattern = 12,

        /// <summary>
        /// Locale specific date MonthGenitiveNames.
        /// </summary>
        MonthGenitiveNames = 13,

        /// <summary>
        /// Locale specific date MonthNames.
        /// </summary>
        MonthNames = 14,

        /// <summary>
        /// Locale specific date NativeCalendarName.
        /// </summary>
        NativeCalendarName = 15,

        /// <summary>
        /// Locale specific date PMDesignator.
        /// </summary>
        PMDesignator = 16,

        /// <summary>
        /// Locale specific date RFC1123Pattern.
        /// </summary>
        RFC1123Pattern = 17,

        /// <summary>
        /// Locale specific date ShortDatePattern.
        /// </summary>
        ShortDatePattern = 18,

        /// <summary>
        /// Locale specific date ShortTimePattern.
        /// </summary>
        ShortTimePattern = 19,

        /// <summary>
        /// Locale specific date ShortestDayNames.
        /// </summary>
        ShortestDayNames = 20,

        /// <summary>
        /// Locale specific date SortableDateTimePattern.
        /// </summary>
        SortableDateTimePattern = 21,

        /// <summary>
        /// Locale specific date TimeSeparator.
        /// </summary>
        TimeSeparator = 22,

        /// <summary>
        /// Locale specific date UniversalSortableDateTimePattern.
        /// </summary>
        UniversalSortableDateTimePattern = 23,

        /// <summary>
        /// Locale specific date YearMonthPattern.
        /// </summary>
        YearMonthPattern = 24
    }
}
