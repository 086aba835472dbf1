using System.Collections.Generic;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The hidden and read-only keyword values a session was given, as the hashed keyword data
    /// cache stores them. A document ID of -1 is a new document; the root container is the
    /// document a new one was copied from, -1 when none.
    /// </summary>
    public class TrackedKeywordData
    {
        public bool RequireTracking { get; set; } = true;

        public long DocumentID { get; set; } = -1;

        public long RootContainerID { get; set; } = -1;

        public long KeywordContainerID { get; set; }

        public List<RestrictedKeywordRecords> HiddenKeywordRecords { get; set; } = new List<RestrictedKeywordRecords>();

        public List<RestrictedKeywordRecords> ReadOnlyKeywordRecords { get; set; } = new List<RestrictedKeywordRecords>();

        public SpecialCachedKeywords SpecialCachedKeywords { get; set; } = new SpecialCachedKeywords();
    }
}
