/*
 * Exposes batch operations as service methods. Each one first requires an open session, builds a
 * BatchServiceModel over the current request and response, and reads its typed parameters from
 * that model. Batches are fetched by ID and type through BatchBase, or queried by status and type,
 * and the results are written back as batch info or as a "BatchList" element list. Creating and
 * closing work only for scan batches. Import and unknown types throw NotImplementedException,
 * except that closing an import batch does nothing.
 */
using System;
using Meldanix.Unity;
using Meldanix.Services;
using Meldanix.Common.Core;
using Meldanix.Public;
using Meldanix.Core.Batch;
using Meldanix.Data.Legacy;
using Meldanix.Core.Unity.ServiceModelLayer;
using BatchStatus = Meldanix.Common.Core.BatchStatus;
using BatchType = Meldanix.Common.Core.BatchType;
using ElementList = Meldanix.Types.ElementList;
using ScanQueue = Meldanix.Core.Batch.ScanQueue;

namespace Meldanix.Core.Unity.Services
{
	[ServiceClass(typeof(UnityProvider), "Batch")]
	class BatchService : ServiceClassBase
	{
		/// <summary>
		/// Each service method creates its own model, so no model state carries over between calls.
		/// </summary>
		private BatchServiceModel getServiceModelInstance()
		{
			return new BatchServiceModel(this, this.SoaRequest, this.SoaResponse);
		}

		#region Service Methods And Parameters

		[ServiceMethod("GetBatch")]
		[ServiceParameter("DocID", true)]
		[ServiceParameter("BatchType", true)]
		[ServiceParameter("batchInfo", true, ServiceParameterDirection.Output)]
		private void GetBatch()
		{
			ServiceUtility.RequireSession(this.Session);
			var servcModel = this.getServiceModelInstance();
			Document doc = ServiceUtility.GetDocument(Session, servcModel.DocumentID);
			BatchType batchType = servcModel.BatchType;

			// The document is looked up by DocumentID; if none is found, an ArgumentException is
			// thrown before its BatchID is ever read.
			if (doc == null)
			{
				throw new ArgumentException("Document specified is not valid.", "document");
			}

			var batch = BatchBase.FromID(Session, batchType, doc.BatchID);
			servcModel.AddBatchInfoToResponse(batch);
		}

		[ServiceMethod("GetBatchesByType")]
		[ServiceParameter("BatchStatus", true)]
		[ServiceParameter("BatchType", true)]
		[ServiceParameter("BatchList", true, ServiceParameterDirection.Output)]
		private void GetBatchesByType()
		{
			ServiceUtility.RequireSession(this.Session);
			var servcModel = this.getServiceModelInstance();
			BatchStatus batchStatus = servcModel.BatchStatus;
			var query = new BatchQuery(this.Session);
			query.Type = servcModel.BatchType;
			// A status of Any is widened by adding Moved, Committing and CommittedAndReady to the
			// query alongside Any itself; any other status is queried on its own.
			if (batchStatus == BatchStatus.Any)
			{
				query.AddStatus(BatchStatus.Any);
				query.AddStatus(BatchStatus.Moved);
				query.AddStatus(BatchStatus.Committing);
				query.AddStatus(BatchStatus.CommittedAndReady);
			}
			else
			{
				query.AddStatus(batchStatus);
			}

			var outputBatchElements = new ElementList("BatchList");

			// Committed batches are read through ExecuteCommitted and every other status through
			// Execute; both branches turn each batch into an element the same way, and the using
			// blocks dispose the result enumerators.
			if (batchStatus != BatchStatus.Committed)
			{
				using (var batchResults = query.Execute())
				{
					while (batchResults.MoveNext())
					{
						outputBatchElements.Add(Meldanix.Core.Unity.ServiceModelLayer.BatchServiceModel.CreateBatchElement(batchResults.CurrentBatch));
					}
				}
			}
			else
			{
				using (var batchResults = query.ExecuteCommitted())
				{
					while (batchResults.MoveNext())
					{
						outputBatchElements.Add(Meldanix.Core.Unity.ServiceModelLayer.BatchServiceModel.CreateBatchElement(batchResults.CurrentBatch));
					}
				}
			}

			this.SoaResponse.AddParameter("BatchList", outputBatchElements);
		}

		[ServiceMethod("GetBatchByID")]
		[ServiceParameter("BatchID", true)]
		[ServiceParameter("BatchType", true)]
		[ServiceParameter("batchInfo", true, ServiceParameterDirection.Output)]
		private void GetBatchByID()
		{
			ServiceUtility.RequireSession(this.Session);
			var servcModel = this.getServiceModelInstance();
			var batch = BatchBase.FromID(this.Session, servcModel.BatchType, servcModel.BatchID);
			servcModel.AddBatchInfoToResponse(batch);
		}

		[ServiceMethod("CreateBatch")]
		[ServiceParameter("ScanQueueID", false)]
		[ServiceParameter("BatchName", false)]
		[ServiceParameter("BatchType", true)]
		[ServiceParameter("UpdateAutoName", false)]
		[ServiceParameter("batchInfo", true, ServiceParameterDirection.Output)]
		private void CreateBatch()
		{
			ServiceUtility.RequireSession(this.Session);
			var servcModel = this.getServiceModelInstance();
			var queueID = servcModel.ScanQueueID;
			ScanQueue scanQueue;
			BatchScan newBatch;

			switch (servcModel.BatchType)
			{
				case BatchType.Import:
					throw new NotImplementedException();
				case BatchType.Scan:
					// The new scan batch is created against the queue found by ScanQueueID, named
					// from BatchName, optionally auto-named, and saved before its info is added to
					// the response.
					scanQueue = ScanQueue.GetScanQueues(this.Session).Find(queueID);
					newBatch = BatchScan.CreateBatch(this.Session, scanQueue, CustomBatchFlags.IndexOnNonThreadedConnection);
					newBatch.Name = servcModel.BatchName;
					newBatch.ScanQueue = ScanQueue.GetScanQueues(this.Session).Find(queueID);
					if (servcModel.UpdateAutoName)
						newBatch.AutoName();
					newBatch.Save();
					servcModel.AddBatchInfoToResponse(newBatch);
					break;
				// Import and Unknown throw; any other BatchType value matches no case, so no batch
				// is created and no batchInfo is returned.
				case BatchType.Unknown:
					throw new NotImplementedException();
			}
		}

		[ServiceMethod("CloseBatch")]
		[ServiceParameter("ID", true)]
		[ServiceParameter("Type", true)]
		[ServiceParameter("batchInfo", true, ServiceParameterDirection.Output)]
		private void CloseBatch()
		{
			ServiceUtility.RequireSession(this.Session);
			var servcModel = this.getServiceModelInstance();
			// ID and Type are read straight from the request with a default of zero rather than
			// through the model, and Type is cast to BatchType.
			var batchID = base.GetRequestProperty("ID", 0L);
			var batchType = (BatchType)base.GetRequestProperty("Type", 0L);
			var batch = BatchBase.FromID(this.Session, batchType, batchID);

			switch (batchType)
			{
				case BatchType.Scan:
					var batchScan = batch as BatchScan;
					if (batchScan != null)
					{
						// A custom-process scan batch that has split into more than one document
						// set cannot be closed as a whole, so it throws instead.
						if (batchScan.ScanQueue.CustomScanProcess && batchScan.HasMoreThanOneDocumentSet())
						{
							throw new NotImplementedException(
								"This batch is configured as a custom process and has split into more than one document set.  For that reason the entire batch can not be transitioned.");
						}
						batchScan.Close();
						servcModel.AddBatchInfoToResponse(batchScan);
					}
					else if (batch is CommittedBatchScan)
					{
						servcModel.AddBatchInfoToResponse(batch);
					}
					break;
				case BatchType.Unknown:
					throw new NotImplementedException();
				// Closing an Import batch returns without adding batchInfo.
				case BatchType.Import:
					break;
			}
		}

		#endregion
	}
}
