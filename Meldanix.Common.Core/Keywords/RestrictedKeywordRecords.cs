namespace Meldanix.Common.Core.Keywords
{
    public class RestrictedKeywordRecords
    {
        public string InstanceID { get; set; }
        public long KeywordRecordId { get; set; }
        public long KeywordRecordTypeId { get; set; }
        public object KeywordValues { get; set; }
        public RestrictedKeywordRecords()
        {
        }
        public RestrictedKeywordRecords(long iD, long keywordRecordTypeID)
        {
            KeywordRecordTypeId = keywordRecordTypeID;
        }
    }
}
