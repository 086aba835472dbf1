using System.Collections.Generic;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The values a hashed tracked entry keeps beside the restricted ones: the process-file-name
    /// values of an import, and what document type changes parked.
    /// </summary>
    public class SpecialCachedKeywords
    {
        public List<RestrictedKeywordRecords> ProcessingFileNameKeywords { get; set; } = new List<RestrictedKeywordRecords>();

        public DTChangeKeywordRecords DocTypeChangeKeywords { get; set; } = new DTChangeKeywordRecords();
    }
}
