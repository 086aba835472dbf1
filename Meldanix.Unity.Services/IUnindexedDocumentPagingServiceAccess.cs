/*
 * Pages through a batch's unindexed documents under a paging GUID. Unlike document paging,
 * clearing the paging state also needs the batch ID.
 */
namespace Meldanix.Unity.Services
{
    internal interface IUnindexedDocumentPagingServiceAccess
    {
        void ClearPagingInstance(string pagingGuid, long batchID);

        System.Collections.Generic.IEnumerable<UnindexedDocument> GetUnindexedDocuments(
            long batchID,
            BatchType batchType,
            string pagingGuid,
            long pageSize,
            bool retrieveKeywords);
    }
}
