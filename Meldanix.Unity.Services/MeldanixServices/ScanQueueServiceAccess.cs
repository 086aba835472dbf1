/*
 * Looks up scan queues, plus the batches and document types that belong to one queue. The two
 * queue-list methods go through the base helpers, so they can be answered from the application's
 * static cache. The batch and document-type methods always call the server and read its "list"
 * element.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters.Deserializers;
using System.Collections.Generic;

namespace Meldanix.Unity.Services.MeldanixServices
{
    #region Using Directives

    #endregion

    internal class ScanQueueServiceAccess : ServiceAccessBase, IScanQueueServiceAccess
    {
        public ScanQueueServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient)
        {
        }

        #region IScanQueueServiceAccess Members

        /// <summary>
        /// No caching here: every call is a server round trip. The queue ID goes out under the
        /// parameter name "ID".
        /// </summary>
        ScanBatchList IScanQueueServiceAccess.GetScanBatchesByScanQueue(long scanQueueID)
        {
            Types.Request request = this.ServiceClient.CreateRequest("ScanQueue\\GetBatchesByScanQueue");
            request.AddParameter("ID", scanQueueID);
            Types.Response response = this.ServiceClient.Execute(request);
            Types.ElementList batchList = response.Parameters.AccessList("list") as Types.ElementList;
            var deserializer = new MeldanixServices.Formatters.Deserializers.ScanBatchDeserializer(this.Application);
            return deserializer.DeserializeList(batchList);
        }

        /// <summary>
        /// Returns null when the base helper rejects the ID and name arguments. On a cache hit the
        /// matching is done locally, and on a miss the server returns the "items".
        /// </summary>
        ScanQueueList IScanQueueServiceAccess.GetScanQueuesByIdsOrNames(ICollection<long> ids, ICollection<string> names)
        {
            return GetPartialList<ScanQueue, ScanQueueList>("ScanQueue\\GetScanQueuesByIdsOrNames", ids, names, new ScanQueueDeserializer(Application));
        }

        /// <summary>
        /// Unlike the batch lookup, this call names its parameter "ScanQueueID".
        /// </summary>
        DocumentTypeList IScanQueueServiceAccess.GetScanQueueDocumentTypes(long scanQueueID)
        {
            Types.Request request = this.ServiceClient.CreateRequest("ScanQueue\\GetScanQueueDocumentTypes");
            request.AddParameter("ScanQueueID", scanQueueID);
            Types.Response response = this.ServiceClient.Execute(request);
            Types.ElementList doctypeList = response.Parameters.AccessList("list") as Types.ElementList;
            var deserializer = new MeldanixServices.Formatters.Deserializers.DocumentTypeDeserializer(this.Application);
            return deserializer.DeserializeList(doctypeList);
        }

        ScanQueueList IScanQueueServiceAccess.GetScanQueues()
        {
            return this.GetList<ScanQueue, ScanQueueList>("ScanQueue\\GetScanQueues", new ScanQueueDeserializer(this.Application));
        }

        #endregion
    }
}
