/*
 * Answers a close request for a batch filter without running any query. The operation only records
 * a JSON acknowledgement carrying the request's uuid with canceled set to false, and it reports
 * success every time.
 */
using System.Text;
using System.Web;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    /// <summary>
    /// Close filter operations
    /// </summary>
    internal class CloseFilterOperation : BatchFilterOperation
    {
        public CloseFilterOperation(Meldanix.Core.Session session, long screenId, string uuid, string filterGUID, long filterId, 
                                long viewItemId, long classId, string sourceDottedAddress, string linkDottedAddress)
        : base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress) 
        { 
            OperationType = Enumerations.BatchFilterOperationTypes.CloseFilter; 
        }

        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }
        internal override bool Execute()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            // The uuid is JavaScript-string encoded so the client can match this reply to the
            // operation it sent; for uuid abc the stored text is {"uuid":"abc","canceled":false}.
            sb.AppendFormat("\"uuid\":\"{0}\",", HttpUtility.JavaScriptStringEncode(UUID));
            sb.Append("\"canceled\":false");
            sb.Append("}");
            _resultsText = sb.ToString();
			return true;
        }
    }
}
