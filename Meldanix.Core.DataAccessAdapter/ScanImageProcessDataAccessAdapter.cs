/*
 * Gives access to scan image processes and their links to scan queues. A factory builds the
 * adapter either from a session or from a bare data source name, creating a context and two helper
 * objects for each. Full lists come from the context and are converted to list types, while the
 * processes for one queue come from the helpers instead: the first fetches the process-to-queue
 * links by data source name, the second picks out those for the given queue. Both helpers expose
 * virtual methods, so a subclass can supply other lists.
 */
using Meldanix.Core.Batch;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter {

    public class ScanImageProcessDataAccessAdapterFactory : IScanImageProcessDataAccessFactory {
        /// <summary>
        /// Creates a fresh context from the session's data source name and new helper instances, so
        /// separate adapters share no helper objects.
        /// </summary>
        public IScanImageProcessDataAccess Create(Session session) {
            return Create(session,
                    ScanImageProcessContext.Create(session.DataSourceName),
                        new ScanImageProcessXScanQueueCache(),
                        new ScanImageProcessXScanQueueListCache());
        }

        public IScanImageProcessDataAccess Create(Session session, IScanImageProcessContext context, ScanImageProcessXScanQueueCache scanImageProcessXScanQueueCache, ScanImageProcessXScanQueueListCache scanImageProcessXScanQueueListCache) {
            return new ScanImageProcessDataAccessAdapter(session, context, scanImageProcessXScanQueueCache, scanImageProcessXScanQueueListCache);
        }

        /// <summary>
        /// Builds an adapter with no session, for callers that hold only a data source name.
        /// </summary>
        public IScanImageProcessDataAccess Create(string dataSourceName) {
            return Create(dataSourceName,
                    ScanImageProcessContext.Create(dataSourceName),
                        new ScanImageProcessXScanQueueCache(),
                        new ScanImageProcessXScanQueueListCache());
        }

        public IScanImageProcessDataAccess Create(string dataSourceName, IScanImageProcessContext context, ScanImageProcessXScanQueueCache scanImageProcessXScanQueueCache, ScanImageProcessXScanQueueListCache scanImageProcessXScanQueueListCache) {
            return new ScanImageProcessDataAccessAdapter(dataSourceName, context, scanImageProcessXScanQueueCache, scanImageProcessXScanQueueListCache);
        }
    }

	public class ScanImageProcessDataAccessAdapter : IScanImageProcessDataAccess
	{
		private string _dataSourceName;
		private Session _session;
		private IScanImageProcessContext _context;
		ScanImageProcessXScanQueueCache _scanImageProcessXScanQueueCache;
		ScanImageProcessXScanQueueListCache _scanImageProcessXScanQueueListCache;
		
		public ScanImageProcessDataAccessAdapter(Session session, IScanImageProcessContext context, ScanImageProcessXScanQueueCache scanImageProcessXScanQueueCache, ScanImageProcessXScanQueueListCache scanImageProcessXScanQueueListCache)
		{
			_dataSourceName = session.DataSourceName;
			_session = session;
			_context = context;
			_scanImageProcessXScanQueueCache = scanImageProcessXScanQueueCache;
			_scanImageProcessXScanQueueListCache = scanImageProcessXScanQueueListCache;
		}

		/// <summary>
		/// Internal and sessionless: _session stays null, so the conversions in
		/// GetScanImageProcesses and GetScanImageProcessesXScanQueues receive a null session.
		/// </summary>
		internal ScanImageProcessDataAccessAdapter(string dataSourceName, IScanImageProcessContext context, ScanImageProcessXScanQueueCache scanImageProcessXScanQueueCache, ScanImageProcessXScanQueueListCache scanImageProcessXScanQueueListCache)
		{
			_dataSourceName = dataSourceName;
			_context = context;
			_scanImageProcessXScanQueueCache = scanImageProcessXScanQueueCache;
			_scanImageProcessXScanQueueListCache = scanImageProcessXScanQueueListCache;
		}
        
		public ScanImageProcessList GetScanImageProcesses()
		{
			return _context.GetScanImageProcessQuery().ConvertTo<scanimageproc, ScanImageProcessList>(_dataSourceName, _session);
		}

		public ScanImageProcessXScanQueueList GetScanImageProcessesXScanQueues()
		{
			return _context.GetScanImageProcessXScanQueuesQuery().ConvertTo<scanimageprocxscanqueue, ScanImageProcessXScanQueueList>(_dataSourceName, _session);
		}

		public ScanImageProcessList GetScanImageProcessesForScanQueue(ScanQueue sq)
		{
			// Does not use _context; the links come from the helper using the data source name,
			// and the second helper filters them for the queue.
			var sqxsqList = _scanImageProcessXScanQueueCache.GetScanImageProcessXScanQueues(_dataSourceName);
			return _scanImageProcessXScanQueueListCache.GetScanImageProcessesForScanQueue(sq, sqxsqList);
		}
	}

	public class ScanImageProcessXScanQueueCache
	{
		/// <summary>
		/// Holds no state of its own; it hands the data source name to the static
		/// ScanImageProcessXScanQueue.GetScanImageProcessXScanQueues.
		/// </summary>
		public virtual ScanImageProcessXScanQueueList GetScanImageProcessXScanQueues(string datasourceName)
		{
			return ScanImageProcessXScanQueue.GetScanImageProcessXScanQueues(datasourceName);
		}
	}

	public class ScanImageProcessXScanQueueListCache
	{
		/// <summary>
		/// Delegates the filtering to the link list's own GetScanImageProcessesForScanQueue.
		/// </summary>
		public virtual ScanImageProcessList GetScanImageProcessesForScanQueue(ScanQueue sq, ScanImageProcessXScanQueueList sqxsqList)
		{
			return sqxsqList.GetScanImageProcessesForScanQueue(sq);
		}
	}
}
