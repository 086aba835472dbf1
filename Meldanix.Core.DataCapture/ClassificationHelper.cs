using System;
using Meldanix.Common.DataCapture.Classification;
using Meldanix.Core.Data;

namespace Meldanix.Core.DataCapture
{
	internal static class ClassificationHelper
	{
		/// <summary>
		/// Wraps AddClassificationTrainingData so a failure is logged and reported as false instead
		/// of being thrown to the caller.
		/// </summary>
		public static bool TryAddClassificationTrainingData(string datasourceName, long oldDocTypeId, long newDocTypeId, long scanQueueId, long batchId, long documentId, long pageNumber, long trainingSetId, long userNum)
		{
			bool success = true;
			try
			{
				AddClassificationTrainingData(datasourceName, oldDocTypeId, newDocTypeId, scanQueueId, batchId, documentId, pageNumber, trainingSetId, userNum);
			}
			catch (Exception e)
			{
				Logging.ErrorViewerWriter.Write(e);
				success = false;
			}
			return success;
		}

		public static void AddClassificationTrainingData(string datasourceName, long oldDocTypeId, long newDocTypeId, long scanQueueId, long batchId, long documentId, long pageNumber, long trainingSetId, long userNum)
		{
			ClassifierDataAccess classifierDataAccess = new ClassifierDataAccess(datasourceName);

			// Get the classification system we are using so we can get the internal doc type IDs. Also, we need the classification system ID to write the training doc type change data tables. 
			ClassifyScanQueue classificationSystem = classifierDataAccess.GetClassificationSystemForScanQueue(scanQueueId);

			// When the scan queue has no classification system, nothing is recorded, neither the
			// change tracking nor the training data.
			if (classificationSystem != null)
			{
				long internalClassificationSystemId = classificationSystem.SystemID;
				// Get the corresponding new internal doc type ID
				long internalNewDocTypeId = classifierDataAccess.GetInternalDocTypeId(newDocTypeId, internalClassificationSystemId);

				// Add tracking to cfg2DocTypeChange table (like how checking a doc out triggers tracking there when done via Capture)
				classifierDataAccess.UpdateDocTypeChange(documentId, internalClassificationSystemId, oldDocTypeId, newDocTypeId, batchId, userNum);

				// Don't add training data for docs in unmapped doc classes. This will be handled on the backend if the document ends up as Document Class Unknown        
				if (internalNewDocTypeId == -1)
				{
					// The doc type change was already tracked above, so only the training data is
					// skipped for an unmapped class.
					return;
				}

				// Ensure training data table exists. Insert a record with the (new) doc ID, and the scan queue ID of the doc. This will be used to 
				// package up pages from the source queue's image files for the new doc for the classifier's training process. 
				// Training cannot read a queue's image files while other operations (like knowledge transfer) are in progress, so we buffer this data here and do it later
				// once all of these documents are complete.
				classifierDataAccess.AddCrawlerDoc(
					2,
					internalNewDocTypeId,
					internalClassificationSystemId,
					documentId, pageNumber,
					trainingSetId
				);
			}
		}
	}
}
