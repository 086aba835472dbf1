/*
 * Wraps the "Document" paging service for a query already started on the server and identified by
 * a paging GUID string. GetNextPageForDocumentQuery fetches the next batch of results for that
 * GUID, and ClearPagingInstance tells the server to drop it.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;

namespace Meldanix.Unity.Services.MeldanixServices
{
    internal class DocumentPagingServiceAccess : ServiceAccessBase, IDocumentPagingServiceAccess
    {
        public DocumentPagingServiceAccess(Application application, Meldanix.Unity.UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        void IDocumentPagingServiceAccess.ClearPagingInstance(string pagingGuid)
        {
            // Only the GUID is sent, and the response is not read.
            Meldanix.Types.Request req = ServiceClient.CreateRequest("Document\\ClearPagedDocumentQuery");
            req.AddParameter("PagingGUID", pagingGuid);
            ServiceClient.Execute(req);
        }

        System.Collections.Generic.IEnumerable<QueryResultItem> IDocumentPagingServiceAccess.GetNextPageForDocumentQuery(
            string pagingGuid,
            long pagesize,
            bool retrieveKeywords,
            bool retrieveRevisions,
            bool retrieveNotes,
            bool retrieveColumns,
            Meldanix.Unity.DisplayColumnConfigurationList columnConfigurations)
        {
            Meldanix.Types.Request req = ServiceClient.CreateRequest("Document\\GetNextPageForDocumentQuery");
            req.AddParameter("PagingGUID", pagingGuid);
            req.AddParameter("pagesize", pagesize);
            req.AddParameter("retrieveKeywords", retrieveKeywords);
            req.AddParameter("retrieveRevisions", retrieveRevisions);
            req.AddParameter("retrieveNotes", retrieveNotes);
            req.AddParameter("retrieveColumns", retrieveColumns);
            Meldanix.Types.Response res = ServiceClient.Execute(req);
            // The "as" cast yields null instead of throwing when "results" is not an ElementList,
            // and that null is passed on to the deserializer.
            Meldanix.Types.ElementList results = res.Parameters.AccessList("results") as Meldanix.Types.ElementList;
            // The column configurations are never sent to the server; they only reach the
            // deserializer through its ColumnConfigurations property.
            return new QueryResultItemDeserializer(Application) { ColumnConfigurations = columnConfigurations }.DeserializeList(results);
        }
    }
}
