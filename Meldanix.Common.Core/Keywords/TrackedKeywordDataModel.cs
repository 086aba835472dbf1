using System.Collections.Generic;
using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The hidden and read-only keyword values a session was given for one document (or a new
    /// one), as the keyword data cache stores them.
    /// </summary>
    public class TrackedKeywordDataModel : ITrackedKeywordData
    {
        public bool RequireTracking { get; set; }

        public long DocumentTypeId { get; set; }

        public long? DocumentId { get; set; }

        public long? RootDocumentId { get; set; }

        public IList<ITrackedKeywordRecord> HiddenKeywordRecords { get; set; } = new List<ITrackedKeywordRecord>();

        public IList<ITrackedKeywordRecord> ReadOnlyKeywordRecords { get; set; } = new List<ITrackedKeywordRecord>();

        public ISpecialCachedKeywordData SpecialCachedKeywordData { get; set; } = new SpecialCachedKeywordData();

        /// <summary>
        /// The earlier entry's root document and restriction history go on in this one.
        /// </summary>
        public void SetTransferrableTrackedData(ITrackedKeywordData previouslyTrackedData)
        {
            if (previouslyTrackedData != null)
            {
                RootDocumentId = previouslyTrackedData.RootDocumentId;
                SpecialCachedKeywordData = previouslyTrackedData.SpecialCachedKeywordData;
            }
        }
    }
}
