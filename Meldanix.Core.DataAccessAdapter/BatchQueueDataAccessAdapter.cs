/*
 * Reads and updates scan queue records through an IBatchQueueContext, converting rows into
 * ScanQueue objects with the stored data source name and session. Per-user queue lists are built
 * from the list a ScanQueuecache returns, and the context is used only to learn which queue
 * numbers a user has. Each Save method loads a queue by id, sets its flags and converts it back to
 * a row. It reports success only when the context says exactly one row was updated.
 */
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
	public class BatchQueueDataAccessAdapter : IBatchQueueDataAccess
	{
		private string _dataSourceName;
		private Session _session;
		private IBatchQueueContext _context;
		private ScanQueuecache _scanQueuecache;

		public BatchQueueDataAccessAdapter(Session session, IBatchQueueContext context, ScanQueuecache scanQueuecache)
		{
			_dataSourceName = session.DataSourceName;
			_session = session;
			_context = context;
			_scanQueuecache = scanQueuecache;
		}

		/// <summary>
		/// This overload leaves _session null, so every conversion made by an instance built here
		/// gets a null session.
		/// </summary>
		internal BatchQueueDataAccessAdapter(string dataSourceName, IBatchQueueContext context, ScanQueuecache scanQueuecache)
		{
			_dataSourceName = dataSourceName;
			_context = context;
			_scanQueuecache = scanQueuecache;
		}

		public ScanQueue GetScanQueueByID(long scanQueueID)
		{
			// Ids of zero or below return null without a query, and an id with no row also returns
			// null.
			if (scanQueueID <= 0)
			{
				return null;
			}

			scanqueue query = _context.GetScanQueueByID(scanQueueID);
			if (query == null)
			{
				return null;
			}

			return query.ConvertTo<scanqueue, ScanQueue>(_dataSourceName, _session);
		}

		public ScanQueueList GetScanQueues()
		{
			return _context.GetScanQueues(queueId: 0).ConvertTo<scanqueue, ScanQueueList>(_dataSourceName, _session);
		}

		/// <summary>
		/// Service accounts get the cached list itself, not a copy. For other users, each queue
		/// number from the context is looked up in the cached list, and numbers not found there are
		/// skipped. For example, a user linked to queues 3 and 9 where only 3 is cached gets a
		/// one-item list.
		/// </summary>
		public ScanQueueList GetScanQueuesForUser(bool isServiceAccount, long userId)
		{
			var cachedScanQueueList = _scanQueuecache.GetScanQueues(_dataSourceName);
			ScanQueueList scanQueueList = null;
            if (isServiceAccount)
            {
                scanQueueList = cachedScanQueueList;
            }
            else
            {
                scanQueueList = new ScanQueueList();
                var queueQueryResult = _context.GetScanQueuesForUser(userId);

                foreach (var qr in queueQueryResult)
                {
                    var q = cachedScanQueueList.Find(qr.queuenum);
                    if (q != null)
                    {
                        scanQueueList.Add(q);
                    }
                }
            }

			return scanQueueList;
		}

		public ScanQueueList GetScanQueuesForUser(Session session)
		{
			return GetScanQueuesForUser(session.User.IsServiceAccount, session.User.ID);
		}

		/// <summary>
		/// Returns false when the queue is missing or when the update count is anything other than
		/// 1. The three flags are set on the loaded queue before conversion, so the row's other
		/// fields come from the stored queue.
		/// </summary>
		public bool SaveAIScanQueueSettings(long scanQueueId, bool aiScanQueue, bool autoAIQueue, bool skipFirstPageUnidentified)
		{
			bool wasSaved = false;

			ScanQueue queue = GetScanQueueByID(scanQueueId);
			if (queue != null)
			{
				queue.AdvancedCaptureQueue = aiScanQueue;
				queue.AutoAdvancedCaptureQueue = autoAIQueue;
				queue.ACSkipDocumentsUnidentifiedFirstPage = skipFirstPageUnidentified;
				
				scanqueue scanQueue = queue.As<ScanQueue, scanqueue>();
				if (_context.UpdateSaveAIScanQueueSettings(scanQueue) == 1)
				{
					wasSaved = true;
				}
			}

			return wasSaved;
		}

		public bool SaveBatchOCRScanQueueSettings(long scanQueueId, bool ocrScanQueue, bool autoBatchOcr, bool ocrRespectLines)
		{
			bool result = false;

			ScanQueue queue = GetScanQueueByID(scanQueueId);
			if (queue != null)
			{
				queue.FullPageOCRDocuments = ocrScanQueue;
				queue.AutoFullPageOCRBatches = autoBatchOcr;
				queue.FullPageOCRRespectLinesPerPage = ocrRespectLines;

				scanqueue scanQueue = queue.As<ScanQueue, scanqueue>();
				if (_context.UpdateSaveBatchOCRScanQueueSettings(scanQueue) == 1)
                {
					result = true;
                }
			}

			return result;
		}

		public bool SaveICAPScanQueueSettings(long scanQueueId, bool icapScanQueue)
		{
			bool wasSaved = false;

			ScanQueue queue = GetScanQueueByID(scanQueueId);
			if (queue != null)
			{
				queue.IntelligentCaptureAPQueue = icapScanQueue;

				scanqueue scanQueue = queue.As<ScanQueue, scanqueue>();
				if (_context.UpdateSaveICAPScanQueueSettings(scanQueue) == 1)
				{
					wasSaved = true;
				}
			}

			return wasSaved;
		}
	}
}
