/*
 * Marks a batch filter operation as Print with the same base arguments as the other operations.
 * ExecuteWithContext ignores the request and runs the inherited Execute.
 */
using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.Enumerations;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    class PrintFilterOperation : BatchFilterOperation
    {
        public PrintFilterOperation(Session session, long screenId, string uuid, string filterGUID, long filterId, long viewItemId, long classId, string sourceDottedAddress, string linkDottedAddress) : 
                base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            this.OperationType = BatchFilterOperationTypes.Print;
        }
        
        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }
    }
}
