using System;
using System.Collections.Generic;
using System.Transactions;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Common;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using FenteLor;
using System.Linq;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Factory to return concrete instances of IBatchDataAccess
    /// </summary>
    public class BatchDataAccessAdapterFactory : Meldanix.Core.Data.IBatchDataAccessFactory
    {
        /// <summary>
        /// Creates an IBatchDataAccess instance using the instance of session provided
        /// </summary>
        /// <param name="session">The session instance</param>
        /// <returns>An IBatchDataAccess instance</returns>
        public IBatchDataAccess Create(Session session)
        {
            // Production path with the real chunking utilities; tests pass their own wrapper.
            return Create(session, BatchContext.Create(session.DataSourceName), new BatchDataUtilitiesWrapper());
        }

        /// <summary>
        /// TDD entry point for creation of an IBatchDataAccess instance
        /// </summary>
        /// <param name="session">The session to use for these operation</param>
        /// <param name="context">The tdd context</param>
        /// <param name="batchUtil">The ADCU utility method wrapper</param>
        /// <returns>An IBatchDataAccess instance</returns>
        public IBatchDataAccess Create(Session session, IBatchContext context, BatchDataUtilitiesWrapper batchUtil)
        {
            return new BatchDataAccessAdapter(session, context, batchUtil);
        }

        /// <summary>
        /// Creates a IBatchDataAccess instance using the provided data source name
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        /// <returns>An IBatchDataAccess instance</returns>
        public IBatchDataAccess Create(string dataSourceName)
        {
            return Create(dataSourceName, BatchContext.Create(dataSourceName), new BatchDataUtilitiesWrapper());
        }

        /// <summary>
        /// Creates an IBatchDataAccess instance
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        /// <param name="context">Database calling class</param>
        /// <param name="batchUtil">The Batch Data utilities wrapper</param>
        /// <returns>An IBatchDataAccess instance</returns>
        public IBatchDataAccess Create(string dataSourceName, IBatchContext context, BatchDataUtilitiesWrapper batchUtil)
        {
            return new BatchDataAccessAdapter(dataSourceName, context, batchUtil);
        }
    }

    /// <summary>
    /// Concrete Batch Data Access Class
    /// </summary>
    public class BatchDataAccessAdapter : Meldanix.Core.Data.IBatchDataAccess
    {
        /// <summary>
        /// Module type sent with every batch-count query, so only batches of that module are
        /// counted.
        /// </summary>
        private const long BatchCountModuleType = 8L;

        string _dataSourceName;
        Session _session;
        IBatchContext _context;
        BatchDataUtilitiesWrapper _batchUtil;

        /// <summary>
        /// Initializes an instance of BatchDataAccessAdapter
        /// </summary>
        /// <param name="session">Session instance</param>
        /// <param name="context">IBatchContext instance</param>
        /// <param name="batchUtil">The batch data utilities wrapper</param>
        internal BatchDataAccessAdapter(Session session, IBatchContext context, BatchDataUtilitiesWrapper batchUtil)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
            _batchUtil = batchUtil;
        }

        /// <summary>
        /// Initializes an instance of BatchDataAccess for testing
        /// </summary>
        /// <param name="dataSourceName">Name of the data source</param>
        /// <param name="context">IBatchContext instance</param>
        /// <param name="batchUtil">The batch data utilities wrapper</param>
        internal BatchDataAccessAdapter(string dataSourceName, IBatchContext context, BatchDataUtilitiesWrapper batchUtil)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _batchUtil = batchUtil;
        }

        /// <summary>
        /// Returns a count for batches of the given statuses in the given scan queues
        /// </summary>
        /// <param name="scanqueueIDs">The list of scan queue numbers</param>
        /// <param name="statusIDs">The list of status numbers</param>
        /// <returns>Status of the batch and batch count</returns>
        public Dictionary<Int64, Int64> GetBatchCountByStatusesAndScanQueues(IEnumerable<long> scanqueueIDs, IEnumerable<long> statusIDs)
        {
            // Create a dictionary for our status counts
            Dictionary<Int64, Int64> StatusTotals = new Dictionary<Int64, Int64>();
            // Counted once because the source may be a lazy sequence and the count drives the
            // chunking choice.
            int queueCount = scanqueueIDs.Count();
            // Verify we have something in the scan queue table and the selected status exist
            if ((queueCount > 0 && statusIDs.Any()))
            {
                // Filled in either branch, so the loop below never sees null once at least one
                // queue is given.
                List<BatchCountStatus> batchCountStatusList = null;
                //If input is larger than the in clause limit split it into chunks and download the batch counts
                if (queueCount > _batchUtil.InClauseLimit)
                {
                    // Each chunk stays within the IN clause limit; the per-chunk results are
                    // concatenated before summing.
                    foreach (var qList in _batchUtil.Chunk(scanqueueIDs))
                    {
                        if (batchCountStatusList == null)
                        {
                            batchCountStatusList = new List<BatchCountStatus>();
                            batchCountStatusList.AddRange(_context.GetBatchCountByScanQueuesAndNotCommitted(new InClauseList(qList), BatchCountModuleType));
                        }
                        else
                        {
                            batchCountStatusList.AddRange(_context.GetBatchCountByScanQueuesAndNotCommitted(new InClauseList(qList), BatchCountModuleType));
                        }
                    }
                }
                else
                {
                    batchCountStatusList = new List<BatchCountStatus>();
                    batchCountStatusList.AddRange(_context.GetBatchCountByScanQueuesAndNotCommitted(new InClauseList(scanqueueIDs), BatchCountModuleType));
                }

                //Process the list of queue and status for batch counts
                foreach (var batchCountStatus in batchCountStatusList)
                {
                    // Status filtering is done in memory after the query, so only requested
                    // statuses appear in the result.
                    if (statusIDs.Contains(batchCountStatus.Status))
                    {
                        // One status can come back from several queues or chunks, so counts are
                        // summed per status; e.g. status 3 with 4 and 6 gives 10.
                        if (StatusTotals.ContainsKey(batchCountStatus.Status))
                        {
                            StatusTotals[batchCountStatus.Status] += batchCountStatus.Count;
                        }
                        else
                        {
                            StatusTotals.Add(batchCountStatus.Status, batchCountStatus.Count);
                        }
                    }
                }
            }
            // Empty queue or status lists give an empty dictionary, not null.
            return StatusTotals;
        }

        /// <summary>
        /// Returns a count for batches (via total and per queue) of the given statuses in the given scan queues
        /// </summary>
        /// <param name="scanqueueIDs">The list of scan queue numbers</param>
        /// <returns>Status of the batch and batch count</returns>
        public Tuple<Dictionary<Int64, Int64>,Dictionary<Int64, Int64>> GetBatchCountByStatusAndScanQueueList(IEnumerable<long> scanqueueIDs)
        {
            // Create dictionaries for our status and queue counts, and a tuple for our return value
            Dictionary<Int64, Int64> StatusTotals = new Dictionary<Int64, Int64>();
            Dictionary<Int64, Int64> QueueTotals = new Dictionary<Int64, Int64>();
            // The tuple holds references to the dictionaries, so filling them afterwards fills the
            // returned value.
            var tuple = new Tuple<Dictionary<Int64, Int64>, Dictionary<Int64, Int64>>(StatusTotals, QueueTotals);
            // Verify we have something in the scan queue list
            if (scanqueueIDs.Any())
            {
                // Status totals and queue totals are two separate queries over the same queue
                // list.
                CollectionUtils.AddRange(StatusTotals, GetBatchCountByStatusList(scanqueueIDs));
                CollectionUtils.AddRange(QueueTotals, GetBatchCountsByScanQueueNum(scanqueueIDs));
            }

            return tuple;
        }

        public long GetBatchCountOnlyByQueueListAndStatusList(IEnumerable<long> scanqueueIDs, IEnumerable<long> statusIDs)
        {
            // Either list empty returns zero without a query; this path does no chunking.
            if(scanqueueIDs.Any() && statusIDs.Any())
            {
                return _context.ArchivedQueueCountByQueueListAndStatusList(new InClauseList(scanqueueIDs), new InClauseList(statusIDs));
            }
            return 0L;
        }
        /// <summary>
        /// Returns a count for batches of all the statuses in the given scan queues
        /// </summary>
        /// <param name="scanqueueIDs">The list of scan queue numbers</param>
        /// <returns>Status of the batch and batch count</returns>
        public Dictionary<Int64, Int64> GetBatchCountByStatusList(IEnumerable<long> scanqueueIDs)
        {
            Dictionary<Int64, Int64> StatusTotals = new Dictionary<Int64, Int64>();

            // Verify we have something in the scan queue list to query
            if (scanqueueIDs.Any())
            {
                List<BatchCountStatus> batchCountStatusList = null;
                //If input is larger than the in clause limit split it into chunks and download the batch counts
                if (scanqueueIDs.Count() > _batchUtil.InClauseLimit)
                {
                    foreach (var qList in _batchUtil.Chunk(scanqueueIDs))
                    {
                        if (batchCountStatusList == null)
                        {
                            batchCountStatusList = new List<BatchCountStatus>();
                            batchCountStatusList.AddRange(_context.GetBatchCountByStatusAndScanQueueList(new InClauseList(qList), BatchCountModuleType));
                        }
                        else
                        {
                            batchCountStatusList.AddRange(_context.GetBatchCountByStatusAndScanQueueList(new InClauseList(qList), BatchCountModuleType));
                        }
                    }
                }
                else
                {
                    batchCountStatusList = new List<BatchCountStatus>();
                    batchCountStatusList.AddRange(_context.GetBatchCountByStatusAndScanQueueList(new InClauseList(scanqueueIDs), BatchCountModuleType));
                }

                //Process the list of queue and status for batch counts
                foreach (var batchCountStatus in batchCountStatusList)
                {
                    // Counts for the same status from different queues or chunks are added
                    // together.
                    if (StatusTotals.ContainsKey(batchCountStatus.Status))
                    {
                        StatusTotals[batchCountStatus.Status] += batchCountStatus.Count;
                    }
                    else
                    {
                        StatusTotals.Add(batchCountStatus.Status, batchCountStatus.Count);
                    }
                }
            }
            return StatusTotals;
        }

        /// <summary>
        /// Returns a dictionary of scan queue IDs to batch counts for those scan queues.
        /// </summary>
        /// <param name="scanqueueIDs">The scan queue IDs to get batch counts for.</param>
        /// <returns>
        /// A dictionary of scan queue IDs to batch counts.
        /// </returns>
        public Dictionary<Int64, Int64> GetBatchCountsByScanQueueNum(IEnumerable<long> scanqueueIDs)
        {
            // Keyed by scan queue; the queue number is carried in the Status field of each
            // returned row.
            Dictionary<Int64, Int64> batchCountByQueue = new Dictionary<Int64, Int64>();

            // Verify we have something in the scan queue list to query
            if (scanqueueIDs.Any())
            {
                List<BatchCountStatus> batchCountStatusList = null;
                //If input is larger than the in clause limit split it into chunks and download the batch counts
                if (scanqueueIDs.Count() > _batchUtil.InClauseLimit)
                {
                    foreach (var qList in _batchUtil.Chunk(scanqueueIDs))
                    {
                        if (batchCountStatusList == null)
                        {
                            batchCountStatusList = new List<BatchCountStatus>();
                            batchCountStatusList.AddRange(_context.GetBatchCountByQueueList(new InClauseList(qList), BatchCountModuleType));
                        }
                        else
                        {
                            batchCountStatusList.AddRange(_context.GetBatchCountByQueueList(new InClauseList(qList), BatchCountModuleType));
                        }
                    }
                }
                else
                {
                    batchCountStatusList = new List<BatchCountStatus>();
                    batchCountStatusList.AddRange(_context.GetBatchCountByQueueList(new InClauseList(scanqueueIDs), BatchCountModuleType));
                }

                //Process the list of queue and status for batch counts
                foreach (var batchCountStatus in batchCountStatusList)
                {
                    // A queue split across results has its counts summed, keyed by the Status
                    // field.
                    if (batchCountByQueue.ContainsKey(batchCountStatus.Status))
                    {
                        batchCountByQueue[batchCountStatus.Status] += batchCountStatus.Count;
                    }
                    else
                    {
                        batchCountByQueue.Add(batchCountStatus.Status, batchCountStatus.Count);
                    }
                }
            }

            return batchCountByQueue;
        }
    }

    /// <summary>
    /// Virtual members let tests replace the IN clause limit and chunking.
    /// </summary>
    public class BatchDataUtilitiesWrapper
    {
        /// <summary>
        /// Gets the in clause size limit in ADCU
        /// </summary>
        public virtual int InClauseLimit
        {
            get { return BatchDataUtilities.InClauseLimit; }
        }

        /// <summary>
        /// Wrapper for ADCU method that divides input into chunks
        /// </summary>
        /// <typeparam name="T">Source type</typeparam>
        /// <param name="source">The input collection</param>
        /// <returns>A list of lists of chunked input</returns>
        public virtual List<List<T>> Chunk<T>(IEnumerable<T> source)
        {
            return BatchDataUtilities.Chunk<T>(source);
        }
    }
}
