/*
 * Turns batch-related request values into typed properties and builds response elements that
 * describe batches and scan batches. Each property reads the service's request with a fixed
 * fallback. The public Create methods differ only in the element name they pass to
 * createBatchElement. That method fills in the shared batch fields and, for scan batches, adds the
 * unindexed count and the scan queue details. The list builders run each batch through those
 * methods and collect the results under a named list. AddBatchInfoToResponse and
 * AddScanBatchInfoToResponse attach a single element under the batchInfo parameter.
 */
using Meldanix.Core.Batch;
using Meldanix.Services;
using Meldanix.Types;
using Meldanix.Common.Core;

namespace Meldanix.Core.Unity.ServiceModelLayer
{
	public sealed class BatchServiceModel : UnityServiceModel
	{
		#region Constants

		internal enum BatchTransitionMethod
		{
			Default,
			Manual,
			// The default transition is the automatic one, made when the batch's documents are stored.
			Automatic = Default
		}

		internal const string BATCH_ID = "BatchID";
		internal const string BATCH_TYPE_ID = "BatchTypeID";
		internal const string BATCH_TYPE_ID_OLD = "BatchType";
		internal const string BATCH_INFO = "batchInfo";
		internal const string BATCH_TRANSITION_METHOD = "BatchTransitionMethod";
		internal const string TRANSITION_BATCH = "TransitionBatch";
		internal const string BATCH_NAME = "BatchName";
		internal const string SCAN_QUEUE_ID = "ScanQueueID";
		internal const string UPDATE_AUTO_NAME = "UpdateAutoName";
		internal const string BATCH_STATUS = "BatchStatus";
		internal const string BATCH_LOCK_STATUS = "batchLockStatus";
		internal const string COMPLETE = "Complete";
		internal const string UNINDEXED_DOCUMENT = "UnindexedDocument";

		internal readonly static string BATCH_NAME_DEFAULT = string.Empty;
		internal const long BATCH_ID_DEFAULT = 0;
		internal const long BATCH_TYPE_ID_DEFAULT = 0;
		internal const long SCAN_QUEUE_ID_DEFAULT = 0;
		internal const bool UPDATE_AUTO_NAME_DEFAULT = false;
		internal const long BATCH_STATUS_DEFAULT = 0;
		internal const bool COMPLETE_DEFAULT = false;

		#endregion Constants

		#region Properties

		internal long BatchID
		{
			get
			{
				return Service.GetRequestProperty(BATCH_ID, BATCH_ID_DEFAULT);
			}
		}

		internal Meldanix.Common.Core.BatchType BatchType
		{
			get
			{
				// The older BatchType key takes precedence over BatchTypeID: a request carrying
				// BatchType=3 and BatchTypeID=5 yields 3. With neither key present, the result is
				// the cast of 0.
				if (Request[BATCH_TYPE_ID_OLD] != null)
				{
					return (BatchType)Service.GetRequestProperty(BATCH_TYPE_ID_OLD, BATCH_TYPE_ID_DEFAULT);
				}

				if (Request[BATCH_TYPE_ID] != null)
				{
					return (BatchType)Service.GetRequestProperty(BATCH_TYPE_ID, BATCH_TYPE_ID_DEFAULT);
				}

				return (BatchType)BATCH_TYPE_ID_DEFAULT;
			}
		}

		internal long ScanQueueID
		{
			get
			{
				return Service.GetRequestProperty(SCAN_QUEUE_ID, SCAN_QUEUE_ID_DEFAULT);
			}
		}

		internal string BatchName
		{
			get
			{
				return Service.GetRequestProperty(BATCH_NAME, BATCH_NAME_DEFAULT);
			}
		}

		internal bool UpdateAutoName
		{
			get
			{
				return Service.GetRequestProperty(UPDATE_AUTO_NAME, UPDATE_AUTO_NAME_DEFAULT);
			}
		}

		internal Meldanix.Common.Core.BatchStatus BatchStatus
		{
			get
			{
				return (BatchStatus)Service.GetRequestProperty(BATCH_STATUS, BATCH_STATUS_DEFAULT);
			}
		}

		internal bool Complete
		{
			get
			{
				return Service.GetRequestProperty(COMPLETE, COMPLETE_DEFAULT);
			}
		}

		internal bool TransitionBatch
		{
			get
			{
				return Service.GetRequestProperty(TRANSITION_BATCH, false);
			}
		}

		internal BatchTransitionMethod TransitionMethod
		{
			get
			{
				// Because Automatic shares Default's value, a request without this value selects
				// the automatic transition.
				return Service.GetRequestEnum(BATCH_TRANSITION_METHOD, BatchTransitionMethod.Default);
			}
		}

		#endregion Properties

		#region Constructor
		public BatchServiceModel(ServiceClassBase service, Request request, Response response) : base(service, request, response)
		{ }

		#endregion Constructor

		#region Public Methods

		internal void AddBatchInfoToResponse(IBatch batch)
		{
			Response.AddParameter(BATCH_INFO, CreateBatchElement(batch));
		}

		/// <summary>
		/// Writes to the same batchInfo parameter as AddBatchInfoToResponse; only the element name
		/// inside differs (ScanBatch instead of Batch).
		/// </summary>
		internal void AddScanBatchInfoToResponse(IBatch batch)
		{
			Response.AddParameter(BATCH_INFO, CreateScanBatchElement(batch));
		}

		internal static ElementList CreateBatchElementList(BatchScanList batchScans)
		{
			var batchList = new ElementList("BatchList");
			foreach (BatchScan batch in batchScans)
			{
				Element batchElement = CreateBatchElement(batch);
				batchList.Add(batchElement);
			}

			return batchList;
		}

		internal static Element CreateBatchElement(IBatch batch)
		{
			return createBatchElement("Batch", batch);
		}

		internal static Element CreateScanBatchElement(IBatch batch)
		{
			return createBatchElement("ScanBatch", batch);
		}

		internal static Element CreateProcessorBatchElement(IBatch batch)
		{
			return createBatchElement("ProcessorBatch", batch);
		}

		private static Element createBatchElement(string elementName, IBatch batch)
		{
			// A null batch returns an element that carries only the given name and no fields.
			Element batchElement = new Element(elementName);
			if (batch != null)
			{
				batchElement["Name"] = batch.Name;
				batchElement["Status"] = (long)batch.Status;
				batchElement["ID"] = batch.ID;
				// Dates are sent as epoch values produced by DateTimeToEpoch, not as DateTime
				// values.
				batchElement["StartDate"] = Meldanix.Public.Utility.DateTimeToEpoch(batch.StartDate);
				batchElement["EndDate"] = Meldanix.Public.Utility.DateTimeToEpoch(batch.EndDate);
				batchElement["TotalDocuments"] = batch.TotalDocuments;
				batchElement[USER_ID] = batch.UserID;

				BatchScan batchScan = batch as BatchScan;
				if (batchScan != null)
				{
					// Refreshes the unindexed count before UnindexedDocuments is read below, so a
					// BatchScan reports a current figure. A CommittedBatchScan is not refreshed.
					batchScan.UpdateUnindexedCount();
				}

				// The scan queue comes from whichever of the two scan batch types the batch is.
				// For any other IBatch it stays null.
				ScanQueue scanQueue = (batch as BatchScan)?.ScanQueue;
				scanQueue = scanQueue ?? (batch as CommittedBatchScan)?.ScanQueue;
				// Only scan batches get UnindexedDocuments and the scan queue fields; a plain
				// batch stops at UserID. A scan batch whose queue is null gets UnindexedDocuments
				// but none of the four queue fields.
				if(batch is BatchScan || batch is CommittedBatchScan)
				{					
					batchElement["UnindexedDocuments"] = batch.UnindexedDocuments;

					if (scanQueue != null)
					{
						batchElement[SCAN_QUEUE_ID] = scanQueue.ID;
						batchElement["ScanQueueName"] = scanQueue.Name;
						batchElement["ScanQueueAutoName"] = scanQueue.AutoNameString;
						batchElement["ScanQueueDocumentTypeID"] = scanQueue.DefaultDocumentTypeID;
					}
				}
			}
			return batchElement;
		}

		/// <summary>
		/// Same loop as CreateBatchElementList, but it builds ScanBatch elements under
		/// ScanBatchList. The committed overload below uses CommittedScanBatchList instead.
		/// </summary>
		internal static ElementList CreateElementList(BatchScanList batchScans)
		{
			ElementList scanBatches = new ElementList("ScanBatchList");
			foreach (BatchScan batch in batchScans)
			{
				Element scanBatchElement = CreateScanBatchElement(batch);
				scanBatches.Add(scanBatchElement);
			}

			return scanBatches;
		}

		internal static ElementList CreateElementList(CommittedBatchScanList committedBatchScans)
		{
			ElementList committedScanBatches = new ElementList("CommittedScanBatchList");
			foreach (CommittedBatchScan committedBatch in committedBatchScans)
			{
				Element committedScanBatchElement = CreateScanBatchElement(committedBatch);
				committedScanBatches.Add(committedScanBatchElement);
			}

			return committedScanBatches;
		}

		#endregion Public Methods
	}
}
