/*
 * Marks a batch filter operation as GroupResults and passes an extra null as the last base
 * constructor argument. ExecuteWithContext ignores the request and runs the inherited Execute.
 */
using Meldanix.Core;
using Meldanix.WorkView.InterfaceServices.Enumerations;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    class GroupFilterOperation : BatchFilterOperation
    {
        public GroupFilterOperation(Session session, long screenId, string uuid, string filterGUID, long filterId, long viewItemId, long classId, string sourceDottedAddress, string linkDottedAddress) : 
            base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress, null)
        {
            this.OperationType = BatchFilterOperationTypes.GroupResults;
        }
        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }
}
}
