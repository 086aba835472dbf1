using System.Text.RegularExpressions;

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
        }

        public static string ExpandPopulatedRealTimeValues(Meldanix.Core.Folder arg0, string itemname, object folderPopulatedRealTime)
        {
            throw new System.NotImplementedException();
        }
        public static string ExpandStandardKeyword(object match, Meldanix.Core.Document keywords, Meldanix.Disconnected.Core.DisconnectedSession session)
        {
            throw new System.NotImplementedException();
        }
        public static string Generate(Meldanix.Disconnected.Core.Document arg0)
        {
            throw new System.NotImplementedException();
        }
        public static string Generate(Meldanix.Core.Document arg0, string printTitle)
        {
            throw new System.NotImplementedException();
        }
        public static string Generate(Meldanix.Core.Document arg0, string startString, object appendLiteral)
        {
            throw new System.NotImplementedException();
        }
        public static string Generate(Meldanix.Core.Document document, object appendLiteral, bool arg2, bool arg3, bool arg4)
        {
            throw new System.NotImplementedException();
        }
        public static string HandleRealTimeDates(object realTimeOption, System.DateTime documentDate)
        {
            throw new System.NotImplementedException();
        }
        public static string HandleRealTimeKeywords(object realTimeOption, object session, object match, Meldanix.Core.Document arg3)
        {
            throw new System.NotImplementedException();
        }
        public static string StripDecorations(string itemname)
        {
            throw new System.NotImplementedException();
        }
    }
}
