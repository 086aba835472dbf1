/*
 * One tracked keyword record: its string instance ID, its record and record type IDs, and its
 * tracked keywords.
 */
using System.Collections.Generic;

namespace Meldanix.Keywords
{
    public interface ITrackedKeywordRecord
    {
        string InstanceId { get; set; }

        long KeywordRecordId { get; set; }

        long KeywordRecordTypeId { get; set; }

        IList<ITrackedKeyword> Keywords { get; set; }
    }
}
