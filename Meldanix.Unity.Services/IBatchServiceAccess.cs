/*
 * Contract for creating, closing and reading scan batches; single-batch reads take a BatchType and
 * the list read takes a BatchStatus.
 */
using Meldanix.Unity.Services.MeldanixServices.Formatters;

namespace Meldanix.Unity.Services
{
	internal interface IBatchServiceAccess
	{
		ScanBatch CloseBatch(long batchID);

		ScanBatch CreateScanBatch(ScanBatchProperties props);

		IBatch GetBatch(long docID, BatchType type);

		IBatch GetBatchByID(long batchID, BatchType type);

		ScanBatchList GetBatchesByType(BatchStatus status);
	}
}
