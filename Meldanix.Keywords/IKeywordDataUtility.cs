/*
 * Builds tracked restricted keyword data from keyword records for a document, or for a document
 * type with an optional document ID, given the previously tracked data. It also tests whether a
 * record is a new MIKG instance.
 */
namespace Meldanix.Keywords
{
    public interface IKeywordDataUtility
    {
        ITrackedKeywordData TrackRestrictedKeywordData(
            ICoreObjectList<IKeywordRecord> keywordRecords,
            IDocument document,
            ITrackedKeywordData previouslyTrackedData);

        ITrackedKeywordData TrackRestrictedKeywordData(
            ICoreObjectList<IKeywordRecord> keywordRecords,
            IDocumentType documentType,
            long? documentId,
            ITrackedKeywordData previouslyTrackedData);

        bool IsRecordNewMIKGInstance(IKeywordRecord record);
    }
}
