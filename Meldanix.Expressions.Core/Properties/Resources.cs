using Meldanix.Localization;

namespace Meldanix.Expressions.Core.Properties
{
    /// <summary>
    /// The strings of the expression engine, looked up by their resource keys.
    /// </summary>
    internal static class Resources
    {
        internal static string STR_EXPR_ADDDAYS_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_ADDDAYS_FUNC_DESC));

        internal static string STR_EXPR_ADDHOURS_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_ADDHOURS_FUNC_DESC));

        internal static string STR_EXPR_ADDMINUTES_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_ADDMINUTES_FUNC_DESC));

        internal static string STR_EXPR_ADDMONTHS_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_ADDMONTHS_FUNC_DESC));

        internal static string STR_EXPR_ADDSECONDS_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_ADDSECONDS_FUNC_DESC));

        internal static string STR_EXPR_ADDYEARS_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_ADDYEARS_FUNC_DESC));

        internal static string STR_EXPR_DATE_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_DATE_FUNC_DESC));

        internal static string STR_EXPR_DAYSDIFF_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_DAYSDIFF_FUNC_DESC));

        internal static string STR_EXPR_DAY_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_DAY_FUNC_DESC));

        internal static string STR_EXPR_FORMAT_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_FORMAT_FUNC_DESC));

        internal static string STR_EXPR_HOUR_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_HOUR_FUNC_DESC));

        internal static string STR_EXPR_MINUTE_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_MINUTE_FUNC_DESC));

        internal static string STR_EXPR_MONTH_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_MONTH_FUNC_DESC));

        internal static string STR_EXPR_NOW_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_NOW_FUNC_DESC));

        internal static string STR_EXPR_SECOND_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_SECOND_FUNC_DESC));

        internal static string STR_EXPR_WEEKDAYNAME_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_WEEKDAYNAME_FUNC_DESC));

        internal static string STR_EXPR_WEEKDAY_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_WEEKDAY_FUNC_DESC));

        internal static string STR_EXPR_YEAR_FUNC_DESC => Strings.GetString(nameof(STR_EXPR_YEAR_FUNC_DESC));
    }
}
