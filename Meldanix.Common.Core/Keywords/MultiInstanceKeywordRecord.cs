namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A record of the multi-instance keyword group: one of the group's repeated instances.
    /// </summary>
    public class MultiInstanceKeywordRecord : KeywordRecord
    {
        public MultiInstanceKeywordRecord(ISession session, KeywordRecordType keywordRecordType, KeywordList keywords)
            : base(keywordRecordType, keywords)
        {
        }
    }
}
