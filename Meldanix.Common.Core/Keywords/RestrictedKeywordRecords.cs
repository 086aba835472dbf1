using System.Collections.Generic;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The restricted values of one keyword record. The record ID is 0 for the stand-alone and
    /// single-instance records, -1 for a multi-instance record made with default values, else the
    /// record's own; a multi-instance record is found by its instance ID.
    /// </summary>
    public class RestrictedKeywordRecords
    {
        public string InstanceID { get; set; }
        public long KeywordRecordId { get; set; }
        public long KeywordRecordTypeId { get; set; }
        public List<RestrictedKeyword> KeywordValues { get; set; } = new List<RestrictedKeyword>();
        public RestrictedKeywordRecords()
        {
        }
        public RestrictedKeywordRecords(long iD, long keywordRecordTypeID)
        {
            KeywordRecordId = iD;
            KeywordRecordTypeId = keywordRecordTypeID;
        }
    }
}
