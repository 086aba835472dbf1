namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A record of the single-instance keyword group: the one record of the group, holding one value a keyword type.
    /// </summary>
    public class SingleInstanceKeywordRecord : KeywordRecord
    {
        public SingleInstanceKeywordRecord(ISession session, KeywordRecordType keywordRecordType, KeywordList keywords)
            : base(keywordRecordType, keywords)
        {
        }
    }
}
