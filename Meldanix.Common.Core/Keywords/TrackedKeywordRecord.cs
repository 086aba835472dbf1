using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The restricted values of one keyword record. The record ID is 0 for a single-instance
    /// record and -1 for the stand-alone one; a multi-instance record keeps its ID and instance ID.
    /// </summary>
    public class TrackedKeywordRecord : ITrackedKeywordRecord
    {
        public TrackedKeywordRecord()
        {
            Keywords = new List<ITrackedKeyword>();
        }

        public TrackedKeywordRecord(long keywordRecordId, long keywordRecordTypeId)
            : this()
        {
            KeywordRecordId = keywordRecordId;
            KeywordRecordTypeId = keywordRecordTypeId;
        }

        public string InstanceId { get; set; }

        public long KeywordRecordId { get; set; }

        public long KeywordRecordTypeId { get; set; }

        public IList<ITrackedKeyword> Keywords { get; set; }
    }
}
