/*
 * Pages through a document query's results under a string paging GUID, returning one page of
 * QueryResultItem per call. ClearPagingInstance drops the paging state held for that GUID.
 */
namespace Meldanix.Unity.Services
{
    internal interface IDocumentPagingServiceAccess
    {
        void ClearPagingInstance(string pagingGuid);

        System.Collections.Generic.IEnumerable<QueryResultItem> GetNextPageForDocumentQuery(
            string pagingGuid,
            long pagesize,
            bool retrieveKeywords,
            bool retrieveRevisions,
            bool retriveNotes,
            bool retrieveColumns,
            DisplayColumnConfigurationList columnConfigurations);
    }
}
