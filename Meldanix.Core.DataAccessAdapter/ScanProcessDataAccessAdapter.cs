/*
 * Adapts a scan process context to IScanProcessDataAccess, turning the context's row records
 * (scanprocessxsq, scanprocess) into ScanQueueProcess, ScanQueueProcessList and
 * QueuePropertiesList objects through ConvertTo and As with the stored data source name. Reads and
 * single-row writes go straight to the context. GetAllScanQueueProcesses is the one path that uses
 * the injected wrappers: it creates missing default processes, reconciles processes and then
 * returns every process row. The queue cache wrapper is set only by the Session constructor, so
 * that path needs an adapter built with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Logging;
using FenteLor;

namespace Meldanix.Core.DataAccessAdapter
{
    internal class ScanProcessDataAccessAdapter : IScanProcessDataAccess
    {
        /// <summary>
        /// Passed to every ConvertTo call that builds domain objects from context rows.
        /// </summary>
        private string _dataSourceName;
        private IScanProcessContext _context;
        private IStatusStepDataAccess _statStepDataAccess;
        private IScanQueueDataAccess _scanQueueDataAccess;

        /// <summary>
        /// Left null by the constructor that takes a data source name, and used only by
        /// GetAllScanQueueProcesses.
        /// </summary>
        private ScanQueueCacheWrapper _scanQueueCacheWrapper;
        private ScanProcessManagerWrapper _scanProcessManagerWrapper;
        private ScanProcessReconcilerWrapper _scanProcessReconcilerWrapper;

        internal ScanProcessDataAccessAdapter(Session session, IScanProcessContext context, IStatusStepDataAccess statStepData, IScanQueueDataAccess scanQueueData, ScanQueueCacheWrapper scanQueueCacheWrapper, ScanProcessManagerWrapper scanProcessManagerWrapper, ScanProcessReconcilerWrapper scanProcessReconcilerWrapper) {
            this._dataSourceName = session.DataSourceName;
            this._context = context;
            this._statStepDataAccess = statStepData;
            this._scanQueueCacheWrapper = scanQueueCacheWrapper;
            this._scanQueueDataAccess = scanQueueData;
            this._scanProcessManagerWrapper = scanProcessManagerWrapper;
            this._scanProcessReconcilerWrapper = scanProcessReconcilerWrapper;
        }

        /// <summary>
        /// Leaves _scanQueueCacheWrapper unset, so an adapter built here must not be used for
        /// GetAllScanQueueProcesses.
        /// </summary>
        internal ScanProcessDataAccessAdapter(string dataSourceName, IScanProcessContext context, IStatusStepDataAccess statStepData, IScanQueueDataAccess scanQueueData, ScanProcessManagerWrapper scanProcessManagerWrapper, ScanProcessReconcilerWrapper scanProcessReconcilerWrapper) {
            this._dataSourceName = dataSourceName;
            this._context = context;
            this._statStepDataAccess = statStepData;
            this._scanQueueDataAccess = scanQueueData;
            this._scanProcessManagerWrapper = scanProcessManagerWrapper;
            this._scanProcessReconcilerWrapper = scanProcessReconcilerWrapper;
        }

        /// <summary>
        /// The queue-wide status update by queue number runs first and its result is not checked;
        /// true comes only when the activation update returns exactly 1, so 0 or 2 both give false.
        /// </summary>
        public bool ActivateScanProcess(long scanProcessXScanQueueNum, long scanQueueID) {
            long updateSucceeded = 1;
            this._context.UpdateScanProcessActiveStatusByScanQueueNum(scanQueueID);
            return (this._context.UpdateActivateScanProcessActive(scanQueueID, scanProcessXScanQueueNum) == updateSucceeded);
        }

        public void RemoveCustomScanProcess(string processName) {
            // An unknown name gives a count of 0, so the call does nothing.
            if (this._context.SelectCountOfCustomScanProcessByName(processName) > 0) {
                this._context.DeleteScanQueueProcess(processName);
            }
        }

        /// <summary>
        /// A named process is deleted unconditionally; an unnamed one only when
        /// GetBatchesBySpxsqnum returns 0 for this id. A missing record returns false and deletes
        /// nothing.
        /// </summary>
        public bool DeleteCustomScanProcess(long scanProcessXScanQueueID) {
            scanprocessxsq sqp = this._context.SelectCustomScanProcessByID(scanProcessXScanQueueID);
            bool deleted = false;
            if (sqp != null) {
                if (!string.IsNullOrEmpty(sqp.processname)) {
                    deleted = true;
                } else if (this._context.GetBatchesBySpxsqnum(scanProcessXScanQueueID) == 0) {
                    deleted = true;
                }

                if (deleted) {
                    this._context.DeleteCustomScanProcess(scanProcessXScanQueueID);
                }
            }

            return deleted;
        }

        public long SaveCustomScanProcess(ScanQueueProcess process) {
            // The stored count is looked up by ID when ID is positive, otherwise by name; with no
            // positive ID and an empty name it stays 0 and the process is inserted.
            long count = 0;
            if (process.ID > 0) {
                count = this._context.GetCustomScanProcessCount(process.ScanQueueID, process.ID);
            } else if (!string.IsNullOrEmpty(process.ProcessName)) {
                count = this._context.GetCustomScanProcessCount(process.ScanQueueID, process.ProcessName);
            }

            // The XML is rebuilt here and again after each change to ID or RevisionID, before the
            // process is converted to a row.
            process.UpdateProcessXML();

            if (count > 0) {
                if (!string.IsNullOrEmpty(process.ProcessName)) {
                    ScanQueueProcess dbProcess = new ScanQueueProcess();
                    if (process.ID > 0) {
                        // The stored ID is copied back onto the process, then the row is updated
                        // by queue and process ID.
                        dbProcess = this._context.GetCustomScanProcess(process.ScanQueueID, process.ID).As<scanprocessxsq, ScanQueueProcess>();

                        process.ID = dbProcess.ID;
                        process.UpdateProcessXML();

                        scanprocessxsq sqpToUpdate = process.As<ScanQueueProcess, scanprocessxsq>();
                        this._context.UpdateScanProcessByScanIdAndScanProcessID(sqpToUpdate, process.ScanQueueID, process.ID);
                    } else if (!string.IsNullOrEmpty(process.ProcessName)) {
                        // The name lookup supplies the stored ID, which the process lacked, before
                        // the row is updated by queue and name.
                        dbProcess = this._context.GetCustomScanProcess(process.ScanQueueID, process.ProcessName).As<scanprocessxsq, ScanQueueProcess>();
                        process.ID = dbProcess.ID;
                        process.UpdateProcessXML();

                        scanprocessxsq sqpToUpdate = process.As<ScanQueueProcess, scanprocessxsq>();
                        this._context.UpdateCustomScanProcessByIDScanIdAndProcessName(sqpToUpdate, process.ScanQueueID, process.ProcessName);
                    }
                } else {
                    // An existing process without a name is saved as inactive with a new revision
                    // number.
                    process.Active = false;
                    ScanQueueProcessList scanProcessList = this._context.GetScanQueueProcessByScanQueueNum(process.ScanQueueID).ConvertTo<scanprocessxsq, ScanQueueProcessList>(this._dataSourceName);
                    // Example: with RevisionID 4 and no listed processes the revision becomes 5;
                    // if the first listed process for the queue has revision 7 it becomes 8, so
                    // that list's order decides which revision is used.
                    long tempRev = process.RevisionID + 1;
                    if (scanProcessList != null && scanProcessList.Count > 0) {
                        tempRev = scanProcessList[0].RevisionID + 1;
                    }
                    process.RevisionID = tempRev;

                    process.UpdateProcessXML();

                    scanprocessxsq sqpToUpdate = process.As<ScanQueueProcess, scanprocessxsq>();
                    this._context.UpdateScanProcessByScanId(sqpToUpdate, process.ID);
                }
            } else {
                // The insert branch does not assign process.ID, so the returned value is whatever
                // ID the caller supplied.
                this._context.InsertCustomScanProcess(process.As<ScanQueueProcess, scanprocessxsq>());
            }
            return process.ID;
        }

        public QueuePropertiesList GetScanProcess() {
            return this._context.GetScanProcess().ConvertTo<scanprocess, QueuePropertiesList>(this._dataSourceName);
        }

        public QueuePropertiesList GetScanProcessFromStatusIDList(long[] statusIDList) {
            // The status IDs are wrapped in an InClauseList for the context query.
            return this._context.GetScanProcessFromStatusIDList(new InClauseList(statusIDList)).ConvertTo<scanprocess, QueuePropertiesList>(this._dataSourceName);
        }

        public ScanQueueProcess GetActiveScanProcessByQueue(long scanQueueID) {
            scanprocessxsq scanProcessXsq = this._context.GetActiveScanProcessByQueue(scanQueueID);
            if (scanProcessXsq == null)
                return null;

            return scanProcessXsq.ConvertTo<scanprocessxsq, ScanQueueProcess>(this._dataSourceName);
        }

        /// <summary>
        /// Returns 0 when no row is found, so callers read 0 as not found.
        /// </summary>
        public long GetScanQueueIDFromScanProcessID(long scanProcessID) {
            scanprocessxsq scanProcessXsq = this._context.GetScanQueueIDFromScanProcessID(scanProcessID);
            if (scanProcessXsq != null)
                return scanProcessXsq.scanqueuenum;

            return 0;
        }

        public ScanQueueProcess GetActiveScanProcessByID(long scanProcessID) {
            scanprocessxsq scanProcessXsq = this._context.GetActiveScanProcessByID(scanProcessID);
            if (scanProcessXsq == null)
                return null;

            return scanProcessXsq.ConvertTo<scanprocessxsq, ScanQueueProcess>(this._dataSourceName);
        }

        public ScanQueueProcess GetScanProcessByID(long scanProcessID) {
            scanprocessxsq scanProcessXsq = this._context.GetScanProcessByID(scanProcessID);
            if (scanProcessXsq == null)
                return null;

            return scanProcessXsq.ConvertTo<scanprocessxsq, ScanQueueProcess>(this._dataSourceName);
        }

        /// <summary>
        /// Maps each scanprocessxsqnum to its scanqueuenum; a null result gives an empty
        /// dictionary, and a repeated process number makes Dictionary.Add throw ArgumentException.
        /// </summary>
        public Dictionary<long, long> GetScanProessIDsAndQueueIDs() {
            IEnumerable<scanprocessxsq> queueProcessList = this._context.GetScanProessIDsAndQueueIDs();
            Dictionary<long, long> queueProcIdToQueueId = new Dictionary<long, long>();
            if (queueProcessList != null) {
                foreach (scanprocessxsq sqp in queueProcessList) {
                    queueProcIdToQueueId.Add(sqp.scanprocessxsqnum, sqp.scanqueuenum);
                }
            }

            return queueProcIdToQueueId;
        }

        /// <summary>
        /// Yields StatusID in the order GetScanProcess returns, evaluated lazily when enumerated.
        /// </summary>
        public IEnumerable<long> GetOrderedStatusIDList() {
            QueuePropertiesList qpList = this.GetScanProcess();
            return qpList.Select(r => r.StatusID);
        }

        /// <summary>
        /// Returns all scan queue processes across the scan queues
        /// </summary>
        /// <param name="session">The ApplicationServer session</param>
        public ScanQueueProcessList GetAllScanQueueProcesses(Session session) {
            return this.GetAllScanQueueProcesses(session, session.DataSourceName);
        }

        /// <summary>
        /// Returns all scan queue processes across the scan queues
        /// </summary>
        /// <param name="session">The ApplicationServer session</param>
        /// <param name="dataSourceName">The data source the scan process is for</param>
        public ScanQueueProcessList GetAllScanQueueProcesses(Session session, string dataSourceName) {
            // Throws NullReferenceException here if the adapter was built without a
            // ScanQueueCacheWrapper.
            ScanQueueList scanQueueList = this._scanQueueCacheWrapper.GetScanQueues(dataSourceName);
            IEnumerable<scanprocessxsq> sSPs = this._context.GetScanQueueNumFromScanProcess();

            // Queue numbers that already have process rows, taken before the loop below adds any;
            // empty when none exist.
            IEnumerable<long> existQueueNums = new List<long>();
            if (sSPs != null && sSPs.Any()) {
                existQueueNums = sSPs.Select(sp => sp.scanqueuenum);
            }

            // A custom queue with no process row gets a default one. Otherwise a queue that is not
            // a custom process queue but is a document classification queue is switched to a
            // custom scan process, given a default process and saved with the classification flag
            // cleared.
            foreach (ScanQueue sq in scanQueueList) {
                if (sq.CustomScanProcess && !existQueueNums.Contains(sq.ID)) {
                    this._scanProcessManagerWrapper.CreateDefaultCustomProcess(sq.ID, session);
                } else if (!sq.CustomProcessQueue && sq.DocumentClassificationQueue) {
                    // Update this queue's CustomScanProcess field to True and update the process
                    // Set the DocumentClassificationQueue to False since we no longer need this field
                    sq.CustomScanProcess = true;
                    this._scanProcessManagerWrapper.CreateDefaultCustomProcess(sq.ID, session);
                    sq.DocumentClassificationQueue = false;
                    this._scanQueueDataAccess.UpdateScanQueue(sq);
                }
            }

            // Read after the loop so processes created above are included; the reconciled list
            // comes from the status step data for these process numbers.
            IEnumerable<scanprocessxsq> allSPs = this._context.GetAllScanQueueProcesses();
            IEnumerable<long> reconciledProcesses = this._statStepDataAccess.GetReconciledProcesses(allSPs.Select(sqp => sqp.scanprocessxsqnum).ToArray());

            foreach (scanprocessxsq sqp in allSPs) {
                try {
                    // A process is reconciled with a default import when its queue had no rows
                    // before the loop (such as one just created) or it is absent from the
                    // reconciled list.
                    if (!existQueueNums.Contains(sqp.scanqueuenum) || !reconciledProcesses.Contains(sqp.scanprocessxsqnum)) {
                        ScanQueueProcess process = sqp.ConvertTo<scanprocessxsq, ScanQueueProcess>(this._dataSourceName);
                        this._scanProcessReconcilerWrapper.Reconcile(session, process, true);
                    }
                } catch (Exception error) {
                    DiagnosticsLogger.WriteErrorMessage("Failed to reconcile capture process: " + sqp.scanprocessxsqnum);
                    DiagnosticsLogger.WriteError(error);
                }
            }

            // Every row read above is returned, including any whose reconciliation failed.
            ScanQueueProcessList queueProcessList = allSPs.ConvertTo<scanprocessxsq, ScanQueueProcessList>(this._dataSourceName);
            return queueProcessList;
        }
    }
}
