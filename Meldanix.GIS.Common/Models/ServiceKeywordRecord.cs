/*
 * Groups the keyword values of one record instance under its record type id.
 */
using System.Collections.Generic;

namespace Meldanix.GIS.Common.Models
{
    /// <summary>
    /// The keywords of one multi-instance keyword record.
    /// </summary>
    public class ServiceKeywordRecord
    {
        public ServiceKeywordRecord()
        {
            Keywords = new List<ServiceKeyword>();
        }

        /// <summary>
        /// Stores the caller's list itself, so later changes to that list show here.
        /// </summary>
        public ServiceKeywordRecord(long keywordRecordTypeId, List<ServiceKeyword> keywords)
        {
            KeywordRecordTypeId = keywordRecordTypeId;
            Keywords = keywords;
        }

        public long KeywordRecordTypeId { get; set; }

        public List<ServiceKeyword> Keywords { get; set; }

        public override string ToString()
        {
            // Keywords print through ServiceKeyword.ToString, so type 7 holding A=1 and B=2 gives
            // "[7: A=1, B=2]".
            return string.Format("[{0}: {1}]", KeywordRecordTypeId, string.Join(", ", Keywords));
        }
    }
}
