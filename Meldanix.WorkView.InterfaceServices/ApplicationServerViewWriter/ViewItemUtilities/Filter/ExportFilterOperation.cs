/*
 * Handles the export step of a batch filter request. ExecuteWithContext ignores the request and
 * defers to Execute, whose inherited form writes the filter's results for the view item, unbound
 * to any object.
 */
namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    /// <summary>
    /// Export filter operations
    /// </summary>
    internal partial class ExportFilterOperation : BatchFilterOperation
    {

        public ExportFilterOperation(Meldanix.Core.Session session, long screenId, string uuid, string filterGUID, long filterId,
                                long viewItemId, long classId, string sourceDottedAddress, string linkDottedAddress)
        : base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            OperationType = Enumerations.BatchFilterOperationTypes.Export;
        }

        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }
    }
}
