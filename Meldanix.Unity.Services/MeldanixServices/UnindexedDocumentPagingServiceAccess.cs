/*
 * Pages through a batch's unindexed documents using the server's "Indexing\..." methods. Both
 * methods send the same pagingGuid and batchID, which tie them to one server-side paging instance.
 * ClearPagingInstance sends the pair back so the server can clear that instance.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using System.Collections.Generic;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using Directives

    #endregion

    internal class UnindexedDocumentPagingServiceAccess : ServiceAccessBase, IUnindexedDocumentPagingServiceAccess
    {
        public UnindexedDocumentPagingServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #region IUnindexedDocumentPagingServiceAccess Members

        void IUnindexedDocumentPagingServiceAccess.ClearPagingInstance(string pagingGuid, long batchID)
        {
            Types.Request request = this.ServiceClient.CreateRequest("Indexing\\ClearIndexingPagingInstance");
            request.AddParameter("PagingGuid", pagingGuid);
            request.AddParameter("BatchID", batchID);
            this.ServiceClient.Execute(request);
        }

        /// <summary>
        /// Every filter and option is sent on each call. Document deserialization runs only when
        /// the server returns a "list".
        /// </summary>
        IEnumerable<UnindexedDocument> IUnindexedDocumentPagingServiceAccess.GetUnindexedDocuments(long batchID, BatchType batchType, string pagingGuid, long pageSize, bool retrieveKeywords)
        {
            Types.Request request = this.ServiceClient.CreateRequest("Indexing\\GetUnindexedDocuments");

            request.AddParameter("BatchID", batchID);
            // The batch type is passed as the enum itself, where the scan batch query sends the
            // fixed number 2L.
            request.AddParameter("BatchTypeID", batchType);
            request.AddParameter("PagingGuid", pagingGuid);
            request.AddParameter("pagesize", pageSize);
            request.AddParameter("retrieveKeywords", retrieveKeywords);

            Types.Response response = this.ServiceClient.Execute(request);
            Types.ElementList docList = response.Parameters.AccessList("list") as Types.ElementList;
            if (docList != null)
            {
                var deserializer = new UnindexedDocumentDeserializer(this.Application);
                return deserializer.DeserializeList(docList);
            }
            else
            {
                // The result is null rather than empty when the response has no "list", so callers
                // have to check for null.
                return null;
            }
        }

        #endregion
    }
}
