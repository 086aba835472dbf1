using System.Globalization;
using System.Text.RegularExpressions;
using Meldanix.Common;

namespace Meldanix.Common.Core
{
    public class AutoNameUtility
    {
        /// <summary>What to do with a real-time symbol (one marked "&lt;") while a name is made.</summary>
        public enum RealTimeSymbolOption
        {
            Default,
            None,
            Process,
            AppendLiteral,
            KeepOnSave,
            ShowSymbol,
            NotAvailable
        }

        /// <summary>One symbol found by an item's AutoNameRegex, handed to GetAutoNameSymbolMember.</summary>
        public class AutoNameSymbolExpansionOptions
        {
            public Match Match { get; set; }

            public RealTimeSymbolOption RealTimeOption { get; set; }

            public bool Localize { get; set; }
        }

        /// <summary>
        /// The symbols each kind of item resolves, "%" followed by the "token" its
        /// GetAutoNameSymbolMember switches on; a keyword symbol ("%K", "%&lt;K") carries the
        /// keyword type number in "keyword".
        /// </summary>
        public static class RegEx
        {
            public static readonly Regex DocumentAutoName = new Regex(
                @"(?<token>%K)(?<keyword>\d+)|%(?<token><K)(?<keyword>\d+)|%(?<token><D1|<D2|D1|D2|I1|BN|#|C|N|R|U|%)",
                RegexOptions.Compiled);

            public static readonly Regex FolderAutoName = new Regex(
                @"(?<token>%K)(?<keyword>\d+)|%(?<token><K)(?<keyword>\d+)|%(?<token><D[1-4]|D[1-5]|I[12]|#|C|N)",
                RegexOptions.Compiled);

            public static readonly Regex NoteAutoName = new Regex(
                @"%(?<token>D2|I2|#|N|R|T|U|%)",
                RegexOptions.Compiled);

            public static readonly Regex ScanQueueAutoName = new Regex(
                @"%(?<token>#2|#|D|E|I|N|R|U|W|%)",
                RegexOptions.Compiled);

            /// <summary>The real-time symbols of a document's auto-name or print title.</summary>
            public static readonly Regex DocRealTimeSymbols = new Regex(
                @"%(?<token><K)(?<keyword>\d+)|%(?<token><D1|<D2)",
                RegexOptions.Compiled);

            /// <summary>The real-time symbols of a folder's auto-name (FolderAutoName's "&lt;" ones).</summary>
            public static readonly Regex FolderPopulatedRealTime = new Regex(
                @"%(?<token><K)(?<keyword>\d+)|%(?<token><D[1-4])",
                RegexOptions.Compiled);

            /// <summary>
            /// The style tags a name may carry ("&lt;red&gt;", "&lt;/b&gt;", the one-letter forms
            /// too), which the web client turns into spans; stripping them leaves the plain name.
            /// </summary>
            public static readonly Regex Decorations = new Regex(
                @"</?(?:red|green|blue|yellow|cyan|magenta|white|gray|black|italic|bold|cash|strike|under|[rgbycmwasioku])>",
                RegexOptions.IgnoreCase | RegexOptions.Compiled);
        }

        public static string ExpandPopulatedRealTimeValues(IAutoNameable item, string itemname, Regex populatedRealTime)
        {
            throw new System.NotImplementedException();
        }
        public static string ExpandStandardKeyword(Match match, object keywords, object session)
        {
            throw new System.NotImplementedException();
        }
        public static string HandleRealTimeKeywords(RealTimeSymbolOption realTimeOption, object session, Match match, IAutoNameable item)
        {
            throw new System.NotImplementedException();
        }
        public static string StripDecorations(string itemname)
        {
            return itemname == null ? null : RegEx.Decorations.Replace(itemname, string.Empty);
        }

        /// <summary>The item's name from its auto-name string, symbols and decorations kept as stored.</summary>
        public static string Generate(IAutoNameable item)
        {
            return Generate(item, RealTimeSymbolOption.Default, false, false, false);
        }

        /// <summary>The name made from another auto-name string (a print title, a custom string).</summary>
        public static string Generate(IAutoNameable item, string autoNameString)
        {
            return expand(item, autoNameString, RealTimeSymbolOption.Default, false);
        }

        /// <summary>Expands the symbols left in startString, real-time ones as the option says.</summary>
        public static string Generate(IAutoNameable item, string startString, RealTimeSymbolOption realTimeOption)
        {
            return expand(item, startString, realTimeOption, false);
        }

        /// <summary>
        /// The name from the item's auto-name string, or its localized one; localize gives the
        /// symbols' localized values, stripDecorations the undecorated name.
        /// </summary>
        public static string Generate(IAutoNameable item, RealTimeSymbolOption realTimeOption, bool stripDecorations, bool useLocalizedString, bool localize)
        {
            string autoNameString = item.AutoNameString;
            if (useLocalizedString && item.AutoNameStringLocalized != null)
            {
                autoNameString = item.AutoNameStringLocalized;
            }

            string name = expand(item, autoNameString, realTimeOption, localize);
            return stripDecorations ? StripDecorations(name) : name;
        }

        /// <summary>
        /// A real-time date gets its value when the name is processed (Process, AppendLiteral);
        /// otherwise null keeps the symbol in the name, to be expanded when it is shown.
        /// </summary>
        public static string HandleRealTimeDates(RealTimeSymbolOption realTimeOption, System.DateTime date)
        {
            if (realTimeOption == RealTimeSymbolOption.Process || realTimeOption == RealTimeSymbolOption.AppendLiteral)
            {
                return DateTimeFormatUtility.ToString(CultureInfo.CurrentCulture, date, DateTimeFormat.SystemDate);
            }

            return null;
        }

        // Each symbol the item's pattern finds is replaced by its value; a symbol the item gives
        // no value for (null) stays as written.
        private static string expand(IAutoNameable item, string autoNameString, RealTimeSymbolOption realTimeOption, bool localize)
        {
            if (string.IsNullOrEmpty(autoNameString))
            {
                return string.Empty;
            }

            return item.AutoNameRegex.Replace(autoNameString, match =>
            {
                string value = item.GetAutoNameSymbolMember(new AutoNameSymbolExpansionOptions
                {
                    Match = match,
                    RealTimeOption = realTimeOption,
                    Localize = localize
                });
                return value ?? match.Value;
            });
        }
    }
}
