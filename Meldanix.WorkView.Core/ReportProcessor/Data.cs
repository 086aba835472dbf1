/*
 * Defines two report processor enums: data modifier functions, where Invalid is 0 and so the
 * default, and data sort orders.
 */
using System;

using Meldanix.Core;
using Meldanix.Types;

namespace Meldanix.WorkView.Core.ReportProcessor
{
    #region Sub-Object Classes
    #region DataModifierFunction Enum
    internal enum DataModifierFunction
    {
        /// <summary>
        /// Members are numbered implicitly, so inserting or reordering one changes the number of
        /// every member after it.
        /// </summary>
        Invalid,
        Month,
        Quarter,
        Half,
        DayOfYear,
        DayOfWeek,
        DayOfMonth,
        Year,
        Age,
        Hour,
        Minute,
        Second,
        AmPm,
        Whole,
        Currency,
        CurrencyWhole,
        LiteralFormat,
        FiscalQuarter,
        FiscalHalf,
        FiscalYear,
        FilterForHTML,
        AttributeEncode,
        ElementEncode,
        YesNo,
        TrueFalse,
        LocaizedYesNo,
        LocalizedTrueFalse
    }
    #endregion

    #region DataSort Enum
    internal enum DataSort
    {
        Natural,
        Legend,
        Value,
        LegendDesc,
        /// <summary>
        /// ValueDesc is implicitly 4, so a new member added after it without an explicit value
        /// would take 5 and share Group's number, which C# allows without error.
        /// </summary>
        ValueDesc,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Group = 5,
        GroupDescending = 6,
        ValueDescending = 7,
    }
    #endregion
#endregion
}
