namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// A record of the stand-alone keywords: the keywords that belong to no group.
    /// </summary>
    public class StandaloneKeywordRecord : KeywordRecord
    {
        public StandaloneKeywordRecord(ISession session, KeywordRecordType keywordRecordType, KeywordList keywords)
            : base(keywordRecordType, keywords)
        {
        }
    }
}
