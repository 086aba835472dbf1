using Meldanix.Keywords;

namespace Meldanix.Common.Core.Keywords
{
    /// <summary>
    /// The part of a tracked entry that is carried from one tracking to the next.
    /// </summary>
    public class SpecialCachedKeywordData : ISpecialCachedKeywordData
    {
        public IDocTypeChangeKeywordRecords DocTypeChangeKeywords { get; set; } = new DocTypeChangeKeywordRecords();
    }
}
