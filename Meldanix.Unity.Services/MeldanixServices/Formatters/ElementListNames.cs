/*
 * String constants whose values equal their field names, with NoteCollection the one exception.
 * Because each is const, its value is copied into every referencing call site at compile time, so
 * a changed value takes effect only where that code is rebuilt.
 */
namespace Meldanix.Unity.Services.MeldanixServices.Formatters
{
    internal static class ElementListNames
    {
        public const string AddPair = "AddPair";
        public const string CurrencyFormats = "CurrencyFormats";
        public const string CustomQuery = "CustomQuery";
        public const string DateRange = "DateRange";
        public const string DisplayField = "DisplayField";
        public const string IDRange = "IDRange";
        public const string Keyword = "Keyword";
        public const string KeywordAction = "KeywordAction";
        public const string KeywordCollection = "KeywordCollection";
        public const string KeywordRecordTypeCollection = "KeywordRecordTypeCollection";
        public const string KeywordTypeCollection = "KeywordTypeCollection";
        /// <summary>
        /// Lowercase "note" breaks the rule the other fields follow and matches ElementNames.Note
        /// exactly, so both classes yield the same text for notes.
        /// </summary>
        public const string NoteCollection = "note";
        public const string QueryKeyword = "QueryKeyword";
        public const string QueryRecord = "QueryRecord";
        public const string RemovedRecord = "RemovedRecord";
        public const string Roles = "Roles";
        public const string SetPair = "SetPair";
        public const string SortField = "SortField";
        public const string Users = "Users";
    }
}
