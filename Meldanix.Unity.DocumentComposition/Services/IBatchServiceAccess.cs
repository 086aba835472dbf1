
/*
 * Contract for adding composition requests as batches and for listing, removing or retrying failed
 * ones; the remove and retry calls take their failed batches as one string.
 */
namespace Meldanix.Unity.DocumentComposition.Services
{
	internal interface IBatchServiceAccess
	{
		ComposeDocumentResponse AddBatchRequest(ComposeDocumentRequest composeDocumentRequest);
		CompositionRequestStatusList GetFailedCompositionRequestStatuses(long minimumFailedCount);
		void RemoveFailedBatches(string failedBatches);
		void RetryFailedBatches(string failedBatches);
	}
}
