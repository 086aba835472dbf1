/*
 * Fetches the unindexed and total document counts of one processor batch in a single service
 * request and packs both into a ProcessorBatchDocumentCounts.
 */
using Meldanix.Types;

namespace Meldanix.Unity.Services.MeldanixServices
{
    internal class ProcessorBatchServiceAccess : ServiceAccessBase, IProcessorBatchServiceAccess
    {
        public ProcessorBatchServiceAccess(Application application, UnityServiceClient serviceClient)
            : base(application, serviceClient) 
        {
        }
        
        #region IProcessorBatchServiceAccess Members

        ProcessorBatchDocumentCounts IProcessorBatchServiceAccess.GetDocumentCounts(long batchID)
        {
            Request request = ServiceClient.CreateRequest("ProcessorBatch\\GetDocumentCounts");
            request.AddParameter("BatchID", batchID);

            Response response = ServiceClient.Execute(request);

            // A null count value is replaced by 0 through ??, so that count reads 0. A non-numeric
            // value still makes Convert.ToInt64 throw.
            return new ProcessorBatchDocumentCounts
            {
                UnindexedDocumentCount = System.Convert.ToInt64(response["unindexedDocCount"] ?? 0),
                TotalDocumentCount = System.Convert.ToInt64(response["totalDocCount"] ?? 0)
            };
        }
        #endregion
    }
}
