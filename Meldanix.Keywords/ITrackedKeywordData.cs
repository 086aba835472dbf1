/*
 * Holds tracked keyword state for a document type, with optional document and root document IDs.
 * It keeps hidden and read-only records, special cached data and a flag saying whether tracking is
 * required. SetTransferrableTrackedData receives earlier tracked data.
 */
using System.Collections.Generic;

namespace Meldanix.Keywords
{
    public interface ITrackedKeywordData
    {
        bool RequireTracking { get; set; }

        long DocumentTypeId { get; set; }

        long? DocumentId { get; set; }

        long? RootDocumentId { get; set; }

        IList<ITrackedKeywordRecord> HiddenKeywordRecords { get; set; }

        IList<ITrackedKeywordRecord> ReadOnlyKeywordRecords { get; set; }

        ISpecialCachedKeywordData SpecialCachedKeywordData { get; set; }

        void SetTransferrableTrackedData(ITrackedKeywordData previouslyTrackedData);
    }
}
