/*
 * Carries the document type change keyword records kept in cached keyword data.
 */
namespace Meldanix.Keywords
{
    public interface ISpecialCachedKeywordData
    {
        IDocTypeChangeKeywordRecords DocTypeChangeKeywords { get; set; }
    }
}
