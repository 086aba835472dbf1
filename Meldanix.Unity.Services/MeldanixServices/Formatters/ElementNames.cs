/*
 * Singular counterparts to the ElementListNames strings. Some pair with a list name by a plural or
 * Collection suffix, such as CurrencyFormat with CurrencyFormats or KeywordType with
 * KeywordTypeCollection. AddPair, QueryRecord and several others hold the same value in both
 * classes. Every value equals its field name except Note.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
    internal static class ElementNames
    {
        public const string AddPair = "AddPair";
        public const string CurrencyFormat = "CurrencyFormat";
        public const string CustomQuery = "CustomQuery";
        public const string DateRange = "DateRange";
        public const string DisplayField = "DisplayField";
        public const string DocumentQuery = "DocumentQuery";
        public const string Identity = "Identity";
        public const string IDRange = "IDRange";
        public const string Keyword = "Keyword";
        public const string KeywordRecord = "KeywordRecord";
        public const string KeywordRecordType = "KeywordRecordType";
        public const string KeywordType = "KeywordType";
        /// <summary>
        /// Lowercase "note", identical to ElementListNames.NoteCollection, and the only value here
        /// that differs from its field name.
        /// </summary>
        public const string Note = "note";
        public const string Package = "Package";
        public const string QueryKeyword = "QueryKeyword";
        public const string QueryRecord = "QueryRecord";
        public const string RemovedRecord = "RemovedRecord";
        public const string Role = "Role";
        public const string SetPair = "SetPair";
        public const string SortField = "SortField";
        public const string StatusWindow = "StatusWindow";
    }
}
