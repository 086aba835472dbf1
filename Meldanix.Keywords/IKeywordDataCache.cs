/*
 * Stores restricted keyword data from a document's keyword records and returns a string.
 */
namespace Meldanix.Keywords
{
    public interface IKeywordDataCache
    {
        string CreateAndStoreRestrictedKeywordData(ICoreObjectList<IKeywordRecord> keywordRecords, IDocument document);
    }
}
