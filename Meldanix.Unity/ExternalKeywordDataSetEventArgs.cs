namespace Meldanix.Unity
{
    /// <summary>
    /// The data of the external keyword data set script event: the keyword type whose data set is
    /// asked for.
    /// </summary>
    public sealed class ExternalKeywordDataSetEventArgs : System.EventArgs
    {
        public KeywordType KeywordType { get; }

        /// <summary>
        /// The text the user typed to filter the data set; null or empty for the whole set.
        /// </summary>
        public string SearchValue { get; }

        /// <summary>
        /// The parent keyword records of a child keyword with a relationship; null otherwise.
        /// </summary>
        public KeywordRecordList RelatedKeywordRecords { get; }

        /// <summary>
        /// The data set values, in order, that the script adds.
        /// </summary>
        public System.Collections.Generic.List<string> KeywordDataSetResults { get; } = new System.Collections.Generic.List<string>();

        internal ExternalKeywordDataSetEventArgs(KeywordType keywordType)
        {
            KeywordType = keywordType;
        }

        internal ExternalKeywordDataSetEventArgs(KeywordType keywordType, string searchValue, KeywordRecordList relatedKeywordRecords)
            : this(keywordType)
        {
            SearchValue = searchValue;
            RelatedKeywordRecords = relatedKeywordRecords;
        }
    }
}
