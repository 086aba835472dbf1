/*
 * Builds JavaScript source, returned as a string, that saves the current culture code in
 * sessionStorage and assigns window.CultureInfo an object literal with the culture's number
 * formats, date/time formats and translated strings. CreateCultureInfoScript is the one public
 * entry point: it writes the fixed keys itself and hands each section to walkLocalizationEnum.
 * That method walks an enum by member name, either reading the same-named property of
 * NumberFormatInfo or DateTimeFormatInfo through convertPropertyToJS, or looking up a localized
 * string. getCultureNumberFormat turns .NET pattern integers into text templates, and
 * getDatePickerMonthNames and firstDayOfWeekVerification special-case zh-CN. Every value is read
 * from CultureInfo.CurrentCulture at call time, so the output follows the calling thread's
 * culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Web;
using Meldanix.Localization;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary> Class to handle the localization used by the WorkBench and WorkFlow solution viewers </summary>
    internal static class WVViewerLocalization
    {
        /// <summary> creates the require scripts to be embedded in the site.master file given the current culture </summary>
        public static String CreateCultureInfoScript()
        {
            StringBuilder sw = new StringBuilder();

            // The culture name is lowercased before it is stored, so "en-US" becomes "en-us". The
            // unaltered name is written again below as CurrentCulture.Name.
            sw.AppendFormat("sessionStorage.setItem('__UsersCultureCode', '{0}');", CultureInfo.CurrentCulture.Name.ToLower());

            // IsRightToLeft prints as "True" or "False" and is lowercased, so it lands in the
            // script as a bare JavaScript boolean rather than a quoted string.
            sw.Append("window.CultureInfo = {")
                .Append("'CurrentCulture': {")
                    .AppendFormat("'Name': '{0}', ", CultureInfo.CurrentCulture.Name)
                    .AppendFormat("'IsRTL': {0}, ", CultureInfo.CurrentCulture.TextInfo.IsRightToLeft.ToString().ToLower())
                    .Append("'NumberFormat': {");

            // walkLocalizationEnum strips the trailing comma of each section it writes, so the
            // separator between the two number sections has to be appended here by the caller.
            walkLocalizationEnum("numeric", ref sw);
            sw.Append(", ");
            walkLocalizationEnum("numericStrings", ref sw);
            // The fixed DateTimeFormat entries each end in ", " so that the walked dateTime
            // entries can follow them directly. The walk then removes its own final comma, leaving
            // a valid object literal.
            sw.Append("},")
                    .Append("'DateTimeFormat': {")
                        .AppendFormat("'FirstDayOfWeekNumeric': {0}, ", firstDayOfWeekVerification())
                        .AppendFormat("'DatePickerMonthNames': {0}, ", getDatePickerMonthNames())
                        .AppendFormat("'YearSymbol': '{0}', ", "")
            ;
            // Entries written here are named after WorkviewViewerDateTimeFormats members and read
            // from DateTimeFormatInfo, so each member must match a property name on that class.
            walkLocalizationEnum("dateTime", ref sw);
            sw.Append("},")
                    .Append("'translatedStrings': {")
                        .Append("'prevBigText': '<<', ")
                        .Append("'nextBigText': '>>', ")
            ;
            // The two pager-arrow texts are fixed and not localized; the walked resource strings
            // follow them in the same object.
            walkLocalizationEnum("translatedStrings", ref sw);
            // Closes translatedStrings, then CurrentCulture, then the window.CultureInfo
            // assignment, in that order.
            sw.Append("}")
                .Append("}")
            .Append("};");

            return sw.ToString();
        }

        /// <summary> Get the monthnames in a format that the jQuery datepicker will accept </summary>
        private static String getDatePickerMonthNames()
        {
            StringBuilder monthNames = new StringBuilder("");

            // Produces a twelve-element JavaScript array literal of abbreviated month names in the
            // form the datepicker takes. Each name is escaped for JavaScript by the string lookup
            // before it is placed inside single quotes.
            monthNames.AppendFormat(
                "['{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}','{9}','{10}','{11}']",
                Strings.GetString("STR_RC_WV_JAN_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_FEB_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_MAR_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_APR_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_MAY_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_JUN_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_JUL_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_AUG_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_SEP_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_OCT_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_NOV_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript),
                Strings.GetString("STR_RC_WV_DEC_ABBR", CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript)
            );

            // For zh-CN the localized names built above are discarded and plain month numbers '1'
            // through '12' are returned instead.
            if ( CultureInfo.CurrentCulture.Name == "zh-CN" )
            {
                return "['1','2','3','4','5','6','7','8','9','10','11','12']";
            }
                
            return monthNames.ToString();
        }

        private static Int32 firstDayOfWeekVerification()
        {
            // zh-CN is forced to 1, which is Monday in DayOfWeek numbering, whatever the culture's
            // own setting says.
            if ( CultureInfo.CurrentCulture.Name == "zh-CN" )
            {
                return 1;
            }

            // The DayOfWeek value is emitted as its integer, so Sunday gives 0 and Monday gives 1.
            return (Int32)CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek;
        }

        /// <summary> iterate over the nemeric and translated string enumerations </summary>
        private static void walkLocalizationEnum(string enumSwitch, ref StringBuilder htmlFragment)
        {
            // An enumSwitch value that matches no case appends nothing, yet the Remove at the end
            // still drops one character from the builder.
            switch (enumSwitch)
            {
                case "numeric":
                    // Each enum member name is looked up as a public property of NumberFormatInfo.
                    // A name with no matching property makes GetProperty return null, and the
                    // GetValue call then throws.
                    foreach (WorkviewViewerNumberFormats primaryEnumItem in (WorkviewViewerNumberFormats[])Enum.GetValues(typeof(WorkviewViewerNumberFormats)))
                    {
                        //Write the property out to the HTML
                        convertPropertyToJS(primaryEnumItem.ToString(), ref htmlFragment, CultureInfo.CurrentCulture.NumberFormat);
                    }
                    break;
                case "numericStrings":
                    foreach (WorkviewViewerNumberFormatsAsStrings secondaryEnumItem in (WorkviewViewerNumberFormatsAsStrings[])Enum.GetValues(typeof(WorkviewViewerNumberFormatsAsStrings)))
                    {
                        //Write the property out to the HTML
                        convertPropertyToJS(secondaryEnumItem.ToString(), ref htmlFragment, CultureInfo.CurrentCulture.NumberFormat);
                    }

                    // The five pattern integers are turned into text templates and
                    // JavaScript-encoded inside double quotes. Each entry ends with a comma, and
                    // the last one is removed by the Remove after the switch.
                    htmlFragment
                        .AppendFormat(" 'PercentNegativePattern': \"{0}\",", HttpUtility.JavaScriptStringEncode(getCultureNumberFormat(WorkviewViewerNumberFormatPatterns.PercentNegativePattern, CultureInfo.CurrentCulture.NumberFormat.PercentNegativePattern)))
                        .AppendFormat(" 'PercentPositivePattern': \"{0}\",", HttpUtility.JavaScriptStringEncode(getCultureNumberFormat(WorkviewViewerNumberFormatPatterns.PercentPositivePattern, CultureInfo.CurrentCulture.NumberFormat.PercentPositivePattern)))
                        .AppendFormat(" 'NumberNegativePattern': \"{0}\",", HttpUtility.JavaScriptStringEncode(getCultureNumberFormat(WorkviewViewerNumberFormatPatterns.NumericNegativePattern, CultureInfo.CurrentCulture.NumberFormat.NumberNegativePattern)))
                        .AppendFormat(" 'CurrencyNegativePattern': \"{0}\",", HttpUtility.JavaScriptStringEncode(getCultureNumberFormat(WorkviewViewerNumberFormatPatterns.CurrencyNegativePattern, CultureInfo.CurrentCulture.NumberFormat.CurrencyNegativePattern)))
                        .AppendFormat(" 'CurrencyPositivePattern': \"{0}\",", HttpUtility.JavaScriptStringEncode(getCultureNumberFormat(WorkviewViewerNumberFormatPatterns.CurrencyPositivePattern, CultureInfo.CurrentCulture.NumberFormat.CurrencyPositivePattern)));

                    break;
                case "dateTime":
                    foreach (WorkviewViewerDateTimeFormats dateTimeEnumItem in (WorkviewViewerDateTimeFormats[])Enum.GetValues(typeof(WorkviewViewerDateTimeFormats)))
                    {
                        //Write the property out to the HTML
                        convertPropertyToJS(dateTimeEnumItem.ToString(), ref htmlFragment, CultureInfo.CurrentCulture.DateTimeFormat);
                    }
                    break;
                case "translatedStrings":
                    foreach (WorkviewViewerLocaleStrings tertiaryEnumPropertyItem in (WorkviewViewerLocaleStrings[])Enum.GetValues(typeof(WorkviewViewerLocaleStrings)))
                    {
                        // DatePickerVariableAttribute entries on the enum field give extra key
                        // names for the same string.
                        DatePickerVariableAttribute[] varNameAttribute = (DatePickerVariableAttribute[])tertiaryEnumPropertyItem.GetType().GetField(tertiaryEnumPropertyItem.ToString()).GetCustomAttributes(typeof(DatePickerVariableAttribute), false);

                        // The enum member name serves both as the emitted key and as the resource
                        // key passed to Strings.GetString.
                        htmlFragment.Append(string.Format(
                            " '{0}' : '{1}',",
                            tertiaryEnumPropertyItem.ToString(),
                            Strings.GetString(tertiaryEnumPropertyItem.ToString(), CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript)
                        ));

                        // Each attribute writes the same localized string again under its varName.
                        // For example, a member carrying two attributes yields three keys that all
                        // share one value.
                        for (int i = 0; i < varNameAttribute.Length; i++)
                        {
                            htmlFragment.Append(string.Format(
                                " '{0}' : '{1}',",
                                varNameAttribute[i].varName,
                                Strings.GetString(tertiaryEnumPropertyItem.ToString(), CultureInfo.CurrentCulture, Strings.StringEscapeType.JavaScript)
                            ));
                        }
                    }
                    break;
            }

            //Remove the last character from the StringBuilder
            htmlFragment.Remove(htmlFragment.Length - 1, 1);
        }


        /// <summary> Converts property values to javascript format </summary>
        private static void convertPropertyToJS(String propertyName, ref StringBuilder htmlFragment, params Object[] propertyObject)
        {
            // Only the first params element is used: the named property is read from it by
            // reflection. A property holding null would make the GetType calls below throw.
            Object propertyValue = propertyObject[0].GetType().GetProperty(propertyName).GetValue(propertyObject[0], null);

            // The type test is exact. String arrays become arrays of quoted strings and Int32
            // arrays become arrays of bare numbers, so {3, 2} gives [3,2]. Any other value is
            // written as its encoded ToString inside single quotes.
            if ( propertyValue.GetType() == typeof(String[]) )
            {
                htmlFragment.Append(String.Format(" '{0}' : [{1}],", propertyName, createJSEscapedStrings((string[])propertyValue)));
            }
            else if ( propertyValue.GetType() == typeof(Int32[]) )
            {
                htmlFragment.Append(String.Format(" '{0}' : [{1}],", propertyName, createJSEscapedStrings((Int32[])propertyValue)));
            }
            else
            {
                htmlFragment.Append(String.Format(" '{0}' : '{1}',", propertyName, HttpUtility.JavaScriptStringEncode(propertyValue.ToString())));
            }
        }

        /// <summary> Returns an encoded JSON string </summary>
        private static String createJSEscapedStrings(String[] itemArr)
        {
            StringBuilder workString = new StringBuilder();

            for ( int i = 0; i < itemArr.Length; i++ )
            {
                string trimmedItem = itemArr[i];

                // Blank or whitespace-only items are skipped, such as the empty thirteenth entry
                // that DateTimeFormatInfo month-name arrays carry. The check trims, but the stored
                // item is written untrimmed.
                if ( trimmedItem.Trim().Length > 0 )
                {
                    workString.AppendFormat("'{0}',", HttpUtility.JavaScriptStringEncode(trimmedItem));
                }
            }

            // The trailing comma from the last kept item is removed here. An empty or all-blank
            // array yields "", which the caller writes as [].
            return workString.ToString().TrimEnd(',');
        }

        /// <summary> Returns an encoded JSON string </summary>
        private static String createJSEscapedStrings(Int32[] itemArr)
        {
            StringBuilder workString = new StringBuilder();

            for ( int i = 0; i < itemArr.Length; i++ )
            {
                int trimmedItem = itemArr[i];

                // An int's ToString is never empty, so this test keeps every element and the
                // output is simply the comma-joined numbers.
                if ( trimmedItem.ToString().Trim().Length > 0 )
                {
                    workString.AppendFormat("{0},", trimmedItem.ToString());
                }
            }

            return workString.ToString().TrimEnd(',');
        }

        /// <summary>
        /// Gets the valid text strings for a int representation of a number format.
        /// http://msdn.microsoft.com/en-us/library/system.globalization.numberformatinfo_members.aspx
        /// </summary>
        private static String getCultureNumberFormat(WorkviewViewerNumberFormatPatterns type, Int32 formatNum)
        {
            // Maps each NumberFormatInfo pattern integer to a template where n stands for the
            // number, $ for the currency symbol and % for the percent sign. For example,
            // CurrencyNegativePattern 8 gives "-n $" and PercentPositivePattern 2 gives "%n".
            switch ( type )
            {
                case WorkviewViewerNumberFormatPatterns.NumericNegativePattern:
                    switch ( formatNum )
                    {
                        case 0: return "(n)";
                        case 1: return "-n";
                        case 2: return "- n";
                        case 3: return "n-";
                        case 4: return "n -";
                    }
                    break;
                case WorkviewViewerNumberFormatPatterns.CurrencyPositivePattern:
                    switch ( formatNum )
                    {
                        case 0: return "$n";
                        case 1: return "n$";
                        case 2: return "$ n";
                        case 3: return "n $";
                    }
                    break;
                case WorkviewViewerNumberFormatPatterns.CurrencyNegativePattern:
                    switch ( formatNum )
                    {
                        case 0: return "($n)";
                        case 1: return "-$n";
                        case 2: return "$-n";
                        case 3: return "$n-";
                        case 4: return "(n$)";
                        case 5: return "-n$";
                        case 6: return "n-$";
                        case 7: return "n$-";
                        case 8: return "-n $";
                        case 9: return "-$ n";
                        case 10: return "n $-";
                        case 11: return "$ n-";
                        case 12: return "$ -n";
                        case 13: return "n- $";
                        case 14: return "($ n)";
                        case 15: return "(n $)";
                    }
                    break;
                case WorkviewViewerNumberFormatPatterns.PercentNegativePattern:
                    switch ( formatNum )
                    {
                        case 0:return "-n %";
                        case 1: return "-n%";
                        case 2: return "-%n";
                        case 3: return "%-n";
                        case 4: return "%n-";
                        case 5: return "n-%";
                        case 6: return "n%-";
                        case 7: return "-% n";
                        case 8: return "n %-";
                        case 9: return "% n-";
                        case 10: return "% -n";
                        case 11: return "n- %";
                    }
                    break;
                case WorkviewViewerNumberFormatPatterns.PercentPositivePattern:
                    switch ( formatNum )
                    {
                        case 0:return "n %";
                        case 1: return "n%";
                        case 2: return "%n";
                        case 3: return "% n";
                    }
                    break;
            }

            // Any type and number pair not listed above, such as NumberNegativePattern 5, falls
            // through to an empty string. The caller still writes that empty string as a quoted
            // value.
            return "";
        }
    }
}
