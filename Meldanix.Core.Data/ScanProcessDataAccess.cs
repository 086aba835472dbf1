using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using FenteLor;
using System.Collections.Generic;
using System.Linq;

namespace Meldanix.Core.Data
{
    /// <summary>
    /// Static data access methods for reading and writing scan process data.
    /// </summary>
    public class ScanProcessDataAccess : DataAccessBase, IScanProcessDataAccess
    {
        /// <summary>
        /// Initializes a new instance of the ScanProcessDataAccess class. 
        /// </summary>
        public ScanProcessDataAccess(string datasourceName) : base(datasourceName)
        { }
        
        /// <summary>
        /// Initializes a new instance of the ScanProcessDataAccess class. 
        /// </summary>
        public ScanProcessDataAccess(Session session) : base(session.DataSourceName)
        { }

        /// <summary>
        /// Save and update the process. Insert if a new process, update if an existing one.
        /// </summary>
        /// <param name="process">The scan queue process to save</param>
        /// <returns>Returns the ID of the saved the process</returns>
        public long SaveCustomScanProcess(ScanQueueProcess process)
        {
            // The filter always includes the queue; a positive ID narrows it to that row,
            // otherwise a non-empty name narrows it to that name. With neither, it matches every
            // process on the queue.
            WhereClause processWhere = new WhereClause();
            processWhere.Add(scanprocessxsq.Columns.SCANQUEUENUM, process.ScanQueueID);
            if (process.ID > 0)
            {
                processWhere.Add(scanprocessxsq.Columns.SCANPROCESSXSQNUM, process.ID);
            }
            else if (!string.IsNullOrEmpty(process.ProcessName))
            {
                processWhere.Add(scanprocessxsq.Columns.PROCESSNAME, process.ProcessName);
            }

            // Refreshes the stored XML from the object before the existence check so both the
            // update and insert paths write current content.
            process.UpdateProcessXML();
            if (NewDataOperation().SelectCount<ScanQueueProcess>(processWhere) > 0)
            {
                // A named process is updated in place: its ID is taken from the matched row so the
                // returned ID identifies the stored record.
                if (!string.IsNullOrEmpty(process.ProcessName))
                {
                    ScanQueueProcess tempSQP = NewDataOperation().Select<ScanQueueProcess>(processWhere);
                    process.ID = tempSQP.ID;

                    // Regenerated because the ID has just changed and the XML must reflect it.
                    process.UpdateProcessXML();
                    NewDataOperation().Update<ScanQueueProcess>(process, processWhere);
                }
                else
                {
                    // An unnamed process is saved as an inactive new revision; ActivateScanProcess
                    // is what makes a revision active.
                    process.Active = false;
                    // Rows come back ordered by revision descending, so the first holds the
                    // highest revision on the queue.
                    ScanQueueProcessList results = _getScanQueueProcessByScanQueueQuery.ExecuteListAs<ScanQueueProcessList>(
                        NewDataOperation(), process.ScanQueueID);
                    // Fallback when the queue has no rows: the object's own revision plus one,
                    // e.g. 3 becomes 4. Otherwise the highest stored revision plus one, e.g.
                    // stored 7 gives 8.
                    long revision = process.RevisionID + 1;
                    if (results != null && results.Count > 0)
                    {
                        revision = results[0].RevisionID + 1;
                    }
                    process.RevisionID = revision;
                    // Regenerated so the XML carries the new revision and active flag.
                    process.UpdateProcessXML();

                    // A process without an ID has no row to update, so it is stored as a new row.
                    if (process.ID > 0)
                    {
                        NewDataOperation().Update<ScanQueueProcess>(process);
                    }
                    else
                    {
                        NewDataOperation().Insert<ScanQueueProcess>(process);
                    }
                }
            }
            else
            {
                // No matching row, so the process is inserted; the returned ID is whatever the
                // process holds after the insert.
                NewDataOperation().Insert<ScanQueueProcess>(process);
            }
            return process.ID;
        }

        /// <summary>
        /// Activates the specified ScanQueueProcess record, and deactivates all others with the same ScanQueueID.
        /// </summary>
        /// <param name="scanProcessXScanQueueNum">The ID of the ScanQueueProcess.</param>
        /// <param name="scanQueueID">The ID of the ScanQueue associated with the ScanQueueProcess</param>
        public bool ActivateScanProcess(long scanProcessXScanQueueNum, long scanQueueID)
        {
            // Step one clears the active flag on every process of the queue, so at most the chosen
            // one is active afterwards.
            WhereClause whereInactive = new WhereClause();
            whereInactive.Add(scanprocessxsq.Columns.SCANQUEUENUM, scanQueueID);
            ScanQueueProcess inactiveSqp = new ScanQueueProcess()
            {
                Active = false
            };
            // Only the ACTIVE column is written, so the otherwise empty object leaves other
            // columns untouched.
            NewDataOperation().Update<ScanQueueProcess>(inactiveSqp, whereInactive, scanprocessxsq.Columns.ACTIVE);

            ScanQueueProcess activeSqp = new ScanQueueProcess()
            {
                Active = true
            };

            WhereClause whereActive = new WhereClause();
            whereActive.Add(scanprocessxsq.Columns.SCANPROCESSXSQNUM, scanProcessXScanQueueNum);

            // True only when exactly one row was activated; an unknown ID leaves the queue with no
            // active process and returns false.
            return NewDataOperation().Update<ScanQueueProcess>(activeSqp, whereActive, scanprocessxsq.Columns.ACTIVE) == 1;
        }

        /// <summary>
        /// Removes the associated custom scan process.
        /// </summary>
        /// <param name="processName">The name of the process to be removed</param>
        public void RemoveCustomScanProcess(string processName)
        {
            WhereClause processWhere = new WhereClause();
            processWhere.Add(scanprocessxsq.Columns.PROCESSNAME, processName);
            // Removes every process with this name on any queue; nothing happens when none exist.
            if (NewDataOperation().SelectCount<ScanQueueProcess>(processWhere) > 0)
            {
                NewDataOperation().Select<ScanQueueProcess>(processWhere);
                NewDataOperation().Delete<ScanQueueProcess>(processWhere);
            }
        }

        /// <summary>
        /// Deletes the associated custom scan process and any associated archived documents.
        /// </summary>
        public bool DeleteCustomScanProcess(long scanProcessXScanQueueID)
        {
            // Only inactive processes match, so an active process is never deleted and the call
            // returns false.
            var where = new WhereClause();
            where.Add(scanprocessxsq.Columns.SCANPROCESSXSQNUM, scanProcessXScanQueueID);
            where.Add(scanprocessxsq.Columns.ACTIVE, 1, Operator.NotEqual);
            var process = NewDataOperation().Select<ScanQueueProcess>(where);
            bool success = false;

            if (process != null)
            {
                // A named process is deleted whatever its archived batch count; the query runs but
                // its result is not used.
                if (!string.IsNullOrEmpty(process.ProcessName))
                {
                    // This will always delete regardless of the query results
                    _getBatchesBySpxsqnumQuery.Execute(NewDataOperation(), scanProcessXScanQueueID);
                     
                    success = true;
                }
                else
                {
                    //In 14 and before you could delete CD process with an archived doc. This should not be the case for 15+
                    long batchCount = _getBatchesBySpxsqnumQuery.Execute(NewDataOperation(), scanProcessXScanQueueID)
                        .GetSqlCount(archivedqueuexsp.Columns.BATCHNUM).Value;

                    success = batchCount == 0;
                }

                if (success)
                {
                    // Deletes with the same filter, so only the inactive row that was read is
                    // removed.
                    NewDataOperation().Delete<ScanQueueProcess>(where);
                }

            }

            return success;
        }

        /// <summary>
        /// Retrieves all scan process
        /// </summary>
        /// <returns>Returns all scan process</returns>
        public QueuePropertiesList GetScanProcess()
        {
            // -2 is the lower bound for STATUS in the greater-than filter; rows come back ordered
            // by default position.
            return _getAllQueuePropertiesQuery.ExecuteListAs<QueuePropertiesList>(NewDataOperation(), -2);                
        }

        /// <summary>
        /// Retrieves all scan process using a status list
        /// </summary>
        /// <returns>Returns all scan process with a status ID in the status list</returns>
        public QueuePropertiesList GetScanProcessFromStatusIDList(long[] statusIDList)
        {
            // An empty list returns an empty result without querying, which also avoids an empty
            // IN clause.
            if (statusIDList.Length != 0)
                return _getScanProcessByStatusesQuery.ExecuteListAs<QueuePropertiesList>(NewDataOperation(), new InClauseList(statusIDList));

            else
                return new QueuePropertiesList();
        }

        /// <summary>
        /// Gets the active Scan Queue Process with the specified ScanQueueID
        /// </summary>
        /// <param name="scanQueueID">The Scan Queue id</param>
        /// <returns>The active Scan Queue Process</returns>
        public ScanQueueProcess GetActiveScanProcessByQueue(long scanQueueID)
        {
            return _getActiveProcessByQueueQuery.ExecuteAs<ScanQueueProcess>(NewDataOperation(), scanQueueID);
        }

        /// <summary>
        /// Retrieves all custom scan process as ScanQueueProcess objects.
        /// </summary>
        /// <param name="session">The session to use when retrieving the scan process.</param>
        /// <returns>Returns all custom scan process as ScanQueueProcess objects.</returns>
        public ScanQueueProcessList GetAllScanQueueProcesses(Session session)
        {
            var scanQueueStore = ScanQueueDataAccessRegistry.Instance.GetService().Create(session);
            var statusStepStore = StatusStepDataAccessRegistry.Instance.GetService().Create(session);
            var allScanQueues = ScanQueue.GetScanQueues(session.DataSourceName);
            var processManager = new ScanProcessManager(session);
            ScanQueueProcessList customProcessList = _getScanQueueNumFromScanProcess.ExecuteListAs<ScanQueueProcessList>(
                NewDataOperation());

            // Starts empty so the membership checks below work when no process exists. Despite its
            // name it holds queue IDs, not process IDs.
            IEnumerable<long> existingProcessIDs = new List<long>();

            if (customProcessList != null && customProcessList.Count > 0)
            {
                existingProcessIDs = customProcessList.Select(
                    sp => sp.ScanQueueID);
            }

            // In the case where a site has an existing queue that was under the document classification queue usage but no longer has a process, then running 
            // an import will move the queue's store values to the custom process. There is no guarantee that this is desired, but all queues with document
            // classification set to on will have that feature turned off.
            foreach (ScanQueue queue in allScanQueues)
            {
                // A queue flagged for a custom process but without any stored process gets a
                // default one.
                if (queue.CustomScanProcess && !existingProcessIDs.Contains(queue.ID))
                {
                    processManager.CreateDefaultCustomProcess(queue.ID);
                }
                else if (!queue.CustomProcessQueue && queue.DocumentClassificationQueue)
                {
                    queue.CustomScanProcess = true;
                    processManager.CreateDefaultCustomProcess(queue.ID);
                    queue.DocumentClassificationQueue = false;
                    scanQueueStore.UpdateScanQueue(queue);
                }
            }

            // Reads all processes after the step above so newly created defaults are included.
            ScanQueueProcessList results = NewDataOperation().SelectList<ScanQueueProcessList>();

            // Process IDs that already have reconciled status steps; any other process is
            // reconciled below.
            var processIDs = statusStepStore.GetReconciledProcesses(results.Select(sqp => sqp.ID).ToArray());

            foreach (ScanQueueProcess process in results)
            {
                try
                {
                    // Reconciles processes whose queue had no process before this call, or whose
                    // steps are not reconciled.
                    if (!existingProcessIDs.Contains(process.ScanQueueID) || !processIDs.Contains(process.ID))
                    {
                        ScanProcessReconciler.Reconcile(session, process, createDefaultImport: true);
                    }
                }
                catch (System.Exception ex)
                {
                    Logging.DiagnosticsLogger.WriteErrorMessage($"Failed to reconcile capture process: {process.ID}");
                    Logging.DiagnosticsLogger.WriteError(ex);
                }
            }

            return results;
        }

        /// <summary>
        /// Gets the ID of the ScanQueue that is associated with the given ScanQueueProcess.
        /// </summary>
        /// <param name="scanProcessID">The ID of the ScanQueueProcess.</param>
        /// <returns>The ID of the associated ScanQueue.</returns>
        public long GetScanQueueIDFromScanProcessID(long scanProcessID)
        {
            var scanProcess = _getScanQueueIDByScanProcessID.Execute<scanprocessxsq>(NewDataOperation(), scanProcessID);

            if(scanProcess != null)
            {
                return scanProcess.scanqueuenum;
            }

            // 0 means no process with that ID was found.
            return 0;
        }

        /// <summary>
        /// Gets the currently-active ScanQueueProcess that has the given ID. 
        /// </summary>
        /// <remarks>
        /// There can be multiple processes with the same ScanProcessXScanQueueNum but different RevisionNum. 
        /// This looks for the one that is currently marked as active.
        /// </remarks>
        /// <param name="scanProcessID">The ID of the process</param>
        /// <returns>The active ScanQueueProcess</returns>
        public ScanQueueProcess GetActiveScanProcessByID(long scanProcessID)
        {
            return _getActiveScanProcessByID.ExecuteAs<ScanQueueProcess>(NewDataOperation(), scanProcessID);
        }

        /// <summary>
        /// Gets a map of ScanQueueProcess IDs to their associated ScanQueueIDs.
        /// </summary>
        /// <returns>The map.</returns>
        public Dictionary<long, long> GetScanProessIDsAndQueueIDs()
        {
            var ids = _getScanProcessIDsWithQueueIDs.ExecuteList(
                NewDataOperation());

            var result = new Dictionary<long, long>();

            if(ids != null)
            {
                foreach(var id in ids)
                {
                    var data = id.GetDataObject<scanprocessxsq>();
                    // Add throws if the same process ID appears twice, for example with several
                    // revisions of one process.
                    result.Add(data.scanprocessxsqnum, data.scanqueuenum);
                }
            }

            return result;
        }

        /// <summary>
        /// Gets the ScanQueueProcess with a given ID. This could return
        /// multiple entities if there are multiple revisions of the given
        /// process ID.
        /// </summary>
        /// <param name="scanProcessID">
        /// The ID of the ScanQueueProcess entity.
        /// </param>
        public ScanQueueProcess GetScanProcessByID(long scanProcessID)
        {
            return _getScanProcessByID.ExecuteAs<ScanQueueProcess>(NewDataOperation(), scanProcessID);
        }

        /// <summary>
        /// Gets a list of StatusIDs ordered by their default position.
        /// </summary>
        public IEnumerable<long> GetOrderedStatusIDList()
        {
            // Ordered because GetScanProcess sorts by default position.
            return GetScanProcess().Select(r => r.StatusID);
        }

        #region Static Queries

        private static IQuery _getAllQueuePropertiesQuery = Select
            .From<scanprocess>()
            .Where.Column(scanprocess.Columns.STATUS).GreaterThan.Value
            .OrderAscendingBy.Column(scanprocess.Columns.DEFAULTPOSITION)
            .EndQuery;

        private static IQuery _getActiveProcessByQueueQuery = Select.From<scanprocessxsq>()
            .Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value.And.Column(scanprocessxsq.Columns.ACTIVE)
            .Equals.ConstantValue(1)
            .EndQuery;

        private static IQuery _getScanQueueProcessByScanQueuesQuery = Select.From<scanprocessxsq>()
            .Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).In.Values
            .EndQuery;

        private static IQuery _getScanQueueProcessByScanQueueQuery = Select.From<scanprocessxsq>()
            .Where.Column(scanprocessxsq.Columns.SCANQUEUENUM).Equals.Value
            .OrderDescendingBy.Column(scanprocessxsq.Columns.REVISIONNUM)
            .EndQuery;

        private static IQuery _getScanProcessByStatusesQuery = Select.From<scanprocess>()
            .Where.Column(scanprocess.Columns.STATUS).In.Values
            .EndQuery;

        private static IQuery _getBatchesBySpxsqnumQuery = Select
            .Columns(archivedqueuexsp.Columns.BATCHNUM.SQLCountOf())
            .From<archivedqueuexsp>()
            .Where.Column(archivedqueuexsp.Columns.SCANPROCESSXSQNUM).Equals.Value
            .EndQuery;

        private static IQuery _getScanQueueNumFromScanProcess = Select
            .Distinct.Columns(new DatabaseColumn[] { scanprocessxsq.Columns.SCANQUEUENUM })
            .From<scanprocessxsq>()
            .EndQuery;

        private static readonly IQuery _getScanQueueIDByScanProcessID = Select
            .Columns(scanprocessxsq.Columns.SCANQUEUENUM)
            .From<scanprocessxsq>()
            .Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value
            .EndQuery;
        
        private static readonly IQuery _getActiveScanProcessByID = Select
            .From<scanprocessxsq>()
            .Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value
            .And.Column(scanprocessxsq.Columns.ACTIVE).Equals.ConstantValue(1)
            .OrderDescendingBy.Column(scanprocessxsq.Columns.REVISIONNUM)
            .EndQuery;

        private static readonly IQuery _getScanProcessByID = Select
            .From<scanprocessxsq>()
            .Where.Column(scanprocessxsq.Columns.SCANPROCESSXSQNUM).Equals.Value
            .EndQuery;

        private static readonly IQuery _getScanProcessIDsWithQueueIDs = Select
            .Columns(scanprocessxsq.Columns.SCANPROCESSXSQNUM,
                scanprocessxsq.Columns.SCANQUEUENUM)
            .From<scanprocessxsq>()
            .EndQuery;
        #endregion
    }
}
