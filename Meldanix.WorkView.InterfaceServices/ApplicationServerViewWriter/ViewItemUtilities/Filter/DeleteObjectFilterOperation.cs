/*
 * Prepares the deletion step of a batch filter request. The constructor resolves the class from
 * the operation's classid and loads the object from its objectid with the unpublished flag, but
 * Execute does nothing with them.
 */
using Meldanix.WorkView.Core;
using Meldanix.WorkView.Providers;
using Meldanix.Common.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
    /// <summary>
    /// A filter operation for deleting an object
    /// </summary>
    internal class DeleteObjectFilterOperation : BatchFilterOperation
    {
        private IClass _wvClass = null;
        private IObject _wvObject = null;
        public DeleteObjectFilterOperation(Meldanix.Core.Session session, long screenId, string uuid, string filterGUID, long filterId,
                                long viewItemId, long classId, long objectId, string sourceDottedAddress, string linkDottedAddress)
            : base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress)
        {
            _wvClass = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IClassProvider>().FromID(session, classId);
            // The object lookup happens at construction, while the request is being parsed, not
            // when the operation executes.
            _wvObject = Meldanix.Common.Core.ServiceProvider.GetRequiredService<IObjectProvider>().GetObject(session, _wvClass, objectId, GetObjectFlags.Unpublished);
            OperationType = Enumerations.BatchFilterOperationTypes.DeleteObject;
        }

        internal override bool ExecuteWithContext(BatchFilterRequest request)
        {
            return Execute();
        }

        /// <summary>
        /// The delete object operation performs no work
        /// </summary>
        /// <returns>Always false</returns>
        internal override bool Execute()
        {
            // No results text is written here, so ResultsText keeps its initial null value and the
            // operation reports failure to its caller.
            return false;
        }
    }
}
