/*
 * Batch filter operation tagged SaveSettings that hands the screen, filter and address context to
 * the base class with no JSON constraints; inside a batch it ignores the request and calls
 * Execute.
 */
using Meldanix.WorkView.InterfaceServices.Enumerations;
using Meldanix.Core;

namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter.ViewItemUtilities.Filter
{
	partial class SaveSettingsFilterOperation : BatchFilterOperation
	{
		public SaveSettingsFilterOperation(Session session, long screenId, string uuid, string filterGUID, long filterId, long viewItemId, long classId, string sourceDottedAddress, string linkDottedAddress)
			: base(session, screenId, uuid, viewItemId, filterId, filterGUID, sourceDottedAddress, linkDottedAddress, null)
		{
			this.OperationType = BatchFilterOperationTypes.SaveSettings;
		}

		internal override bool ExecuteWithContext(BatchFilterRequest request)
		{
			return this.Execute();
		}
	}
}
