using System.Collections.Generic;
using Meldanix.Common.Core;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Data;
using Meldanix.Core.Infrastructure;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.Legacy.Extensions;
using Meldanix.Logging;
using FenteLor;
using System;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;

namespace Meldanix.Core.DataAccessAdapter
{
    /// <summary>
    /// Data access object used for interacting with status step related information
    /// </summary>
    internal class StatusStepDataAccessAdapter : IStatusStepDataAccess
    {

        #region Private Members

        private string _dataSourceName;
        private Session _session;
        private IStatusStepContext _context;
        private IBlobDataAccess<statusstepblob> _blobCache;
        private BatchDataUtilitiesWrapper _batchUtil;
        private DataContractSerializerWrapper _dataConSerializer;
        private XmlSerializerWrapper _xmlSerializer;
        private IScanQueueDataAccess _scanQueue;

        #endregion

        /// <summary>Initializes a new instance of the <see cref="StatusStepDataAccessAdapter"/> class.</summary>
        /// <param name="session">Session to use when creating <see cref="BatchDocumentStep"/>objects.</param>
        /// <param name="context">Context object which provides access to status step data</param>
        /// <param name="blobCache">Cached/higher level access to blob data</param>
        /// <param name="batchUtil">An instance of BatchDataUtilities.</param>
        /// <param name="dataConSerializer">Wrapper for DataContractSerializer</param>
        /// <param name="xmlSerializer">Wrapper for XMLSerializer</param>
        /// <param name="scanQueue">An instance of IScanQueueDataAccess</param>
        internal StatusStepDataAccessAdapter(Session session, IStatusStepContext context, IBlobDataAccess<statusstepblob> blobCache, BatchDataUtilitiesWrapper batchUtil, DataContractSerializerWrapper dataConSerializer, XmlSerializerWrapper xmlSerializer, IScanQueueDataAccess scanQueue)
        {
            _dataSourceName = session.DataSourceName;
            _session = session;
            _context = context;
            _blobCache = blobCache;
            _batchUtil = batchUtil;
            _dataConSerializer = dataConSerializer;
            _xmlSerializer = xmlSerializer;
            _scanQueue = scanQueue;
        }

        /// <summary>
        /// This constructor leaves the session unset, so any method here that reads the session
        /// user or passes the session on must only be called on instances built with the other
        /// constructor.
        /// </summary>
        internal StatusStepDataAccessAdapter(string dataSourceName, IStatusStepContext context, IBlobDataAccess<statusstepblob> blobCache, BatchDataUtilitiesWrapper batchUtil, DataContractSerializerWrapper dataConSerializer, XmlSerializerWrapper xmlSerializer, IScanQueueDataAccess scanQueue)
        {
            _dataSourceName = dataSourceName;
            _context = context;
            _blobCache = blobCache;
            _batchUtil = batchUtil;
            _dataConSerializer = dataConSerializer;
            _xmlSerializer = xmlSerializer;
            _scanQueue = scanQueue;
        }

        /// <summary>
        /// Gets the status steps assigned to a scan process (Batch)
        /// </summary>
        /// <param name="scanProcessID">Batch/process to be checked for steps</param>
        /// <returns>Status steps assigned to the Batch/scanProcess</returns>
        public IEnumerable<BatchDocumentStep> GetStepsByScanProcessID(long scanProcessID)
        {
            // Unlike the queue and user lookups, these steps are converted without loading their
            // settings blobs, so Settings is whatever the conversion supplies.
            var steps = _context.GetStepsByScanProcessID(scanProcessID);
            var documentSteps = new List<BatchDocumentStep>();
            foreach (var step in steps)
                documentSteps.Add(step.ConvertTo<statusstep, BatchDocumentStep>(_dataSourceName, _session));
            return documentSteps;
        }

        /// <summary>
        /// Gets the allowed steps in a Batch (Scan Process) which are associated with a Scan Queue and user
        /// </summary>
        /// <param name="scanQueueID">Scan Queue associated with the steps</param>
        /// <param name="userID">User id associated with the steps</param>
        /// <returns>IEnumerable of BatchDocumentSteps</returns>
        public IEnumerable<BatchDocumentStep> GetAllowedStepsInActiveProcessByUser(long scanQueueID, long userID)
        {
            // The method is an iterator, so nothing is queried until the caller enumerates it, and
            // each settings blob is read again on every enumeration.
            var steps = _context.GetStepsByScanQueueIDAndUser(scanQueueID, userID);
            foreach (var step in steps)
            {
                var documentStep = new BatchDocumentStep(step);
                documentStep.Settings = GetSettings(documentStep.OBBlobID);
                yield return documentStep;
            }
        }

        /// <summary>
        /// Gets the steps for an ACTIVE Batch (Scan Process) which are assigned to the Scan Queue.
        /// </summary>
        /// <param name="scanQueueID">Scan Queue id to search</param>
        /// <returns>IEnumerable of BatchDocumentSteps</returns>
        public IEnumerable<BatchDocumentStep> GetAllStepsInActiveProcess(long scanQueueID)
        {
            // Deferred like the other iterators: the query runs and each step's blob is read only
            // as the caller enumerates, once per pass.
            var steps = _context.GetStepsByScanQueueID(scanQueueID);
            foreach (var step in steps)
            {
                var documentStep = new BatchDocumentStep(step);
                documentStep.Settings = GetSettings(documentStep.OBBlobID);
                yield return documentStep;
            }
        }

        /// <summary>
        /// Gets the steps for assigned to the Process.
        /// </summary>
        /// <param name="processID">Process ID to search</param>
        /// <param name="userID">User id</param>
        /// <returns>IEnumerable of BatchDocumentSteps</returns>
        public IEnumerable<BatchDocumentStep> GetAllowedStepsInProcessByID(long processID, long userID)
        {
            // Deferred like the other iterators; a caller that enumerates twice queries the
            // context and reads every settings blob twice.
            var steps = _context.GetStepsByProcessAndUserID(processID, userID);
            foreach (var step in steps)
            {
                var documentStep = new BatchDocumentStep(step);
                documentStep.Settings = GetSettings(documentStep.OBBlobID);
                yield return documentStep;
            }
        }

        /// <summary>
        /// Gets a Batch Document Step given a status step number
        /// </summary>
        /// <param name="statusStepID">Status Step ID</param>
        /// <returns>Batch Document Step</returns>
        public BatchDocumentStep GetBatchDocumentStep(long statusStepID)
        {
            var step = _context.GetStepByID(statusStepID);
            // A missing step yields null rather than an exception, and settings are only read when
            // a step was found.
            var batchDocStep = step?.ConvertTo<statusstep, BatchDocumentStep>(_dataSourceName, _session);
            if (batchDocStep != null)
            {
                batchDocStep.Settings = GetSettings(batchDocStep.OBBlobID);
            }
            return batchDocStep;
        }

        /// <summary>
        /// Gets a Batch Document Step given a statusStep number
        /// </summary>
        /// <param name="scanProcessID">Scan Process (Batch) ID</param>
        /// <param name="statusID">Status ID</param>
        /// <returns>Batch Document Step</returns>
        public BatchDocumentStep GetFirstBatchDocumentStep(long scanProcessID, long statusID)
        {
            var step = _context.GetStepByScanProcessIDAndStatusID(scanProcessID, statusID);
            var batchDocStep = step?.ConvertTo<statusstep, BatchDocumentStep>(_dataSourceName, _session);
            if (batchDocStep != null)
            {
                batchDocStep.Settings = GetSettings(batchDocStep.OBBlobID);
            }
            return batchDocStep;
        }

        /// <summary>
        /// Gets a Batch Document Step given a status step number
        /// </summary>
        /// <param name="statusStepID">Status Step ID</param>
        /// <param name="userID">User ID</param>
        /// <returns>Batch Document Step</returns>
        public BatchDocumentStep GetBatchDocumentStepByUser(long statusStepID, long userID)
        {
            // Null here means the step does not exist or the user has no access to it, and the
            // caller gets null either way.
            var step = _context.GetStepsByStepIDAndUser(statusStepID, userID);
            BatchDocumentStep documentStep = null;
            if (step != null)
            {
                documentStep = new BatchDocumentStep(step);
                documentStep.Settings = GetSettings(documentStep.OBBlobID);
            }
            return documentStep;
        }

        /// <summary>
        /// Gets the scan queue corresponding to a status step ID.
        /// </summary>
        /// <param name="statusStepID">Status Step ID</param>
        /// <returns>ScanQueue</returns>
        public ScanQueue GetScanQueueByStatusStepID(long statusStepID)
        {
            var scanQueue = _context.GetScanQueueByStatusStepID(statusStepID);
            ScanQueue sq = null;
            if (scanQueue != null)
            {
                sq = new ScanQueue(scanQueue, _dataSourceName);
            }
            return sq;
        }

        /// <summary>
        /// Returns an array of steps which have a certain action associated with them  (e.g. OCR);
        /// </summary>
        /// <param name="action">Action to retrieve the steps for</param>
        /// <returns>An array of steps which have the action</returns>
        public IList<BatchDocumentStep> GetStepsByAction(BatchDocumentAction action)
        {
            var steps = _context.GetStepsByActionID((long)action);
            var list = new List<BatchDocumentStep>();
            foreach (var step in steps)
                list.Add(step.ConvertTo<statusstep, BatchDocumentStep>(_dataSourceName, _session));

            return list;
        }

        /// <summary>
        /// Returns a list of status steps by the action
        /// </summary>
        /// <param name="action">Action of the status step</param>
        /// <returns>List of status steps</returns>
        public IList<BatchDocumentStep> GetStatusStepsByAction(BatchDocumentAction action)
        {
            var steps = _context.GetStatusStepsByActionID((long)action);
            var list = new List<BatchDocumentStep>();
            foreach (var step in steps)
                list.Add(step.ConvertTo<statusstep, BatchDocumentStep>(_dataSourceName, _session));

            return list;
        }

        /// <summary>
        /// Performs a reconciliation between a list of batches or processes, and returns the batch/process IDs that have steps
        /// with documents in error.
        /// </summary>
        /// <param name="scanProcessIDs">Array of Scan Process (Batch/Process) IDs to check for steps with errors</param>
        /// <returns>Batch/Scan process IDs corresponding to the array sent in that have a step with documents in error</returns>
        public IEnumerable<long> GetReconciledProcesses(long[] scanProcessIDs)
        {
            // An empty array returns no IDs without querying, which keeps an empty IN clause away
            // from the database.
            if (scanProcessIDs.Length > 0)
            {
                List<statusstep> steps = null;
                // Lists longer than the IN clause limit are queried in chunks and the results
                // appended into one list, so no single query exceeds the limit.
                if (scanProcessIDs.Length > _batchUtil.InClauseLimit)
                {
                    var chunkedScanProcessIDs = _batchUtil.Chunk(scanProcessIDs);
                    foreach (var subSet in chunkedScanProcessIDs)
                    {
                        if (steps == null)
                        {
                            steps = _context.GetStepsByScanProcessList(new InClauseList(subSet)).ToList();
                        }
                        else
                        {
                            steps.AddRange(_context.GetStepsByScanProcessList(new InClauseList(subSet)));
                        }
                    }
                }
                else
                {
                    steps = _context.GetStepsByScanProcessList(new InClauseList(scanProcessIDs)).ToList();
                }

                if (steps != null && steps.Count > 0)
                {
                    // One ID is returned per matching step, so a batch with several matching steps
                    // appears several times; the sequence is lazy over the already loaded list.
                    return steps.Select(step => step.scanprocessxsqnum);
                }
            }
            return Enumerable.Empty<long>();
        }

        /// <summary>
        /// Returns the BatchDocumentStepSettings for the statusstepblob blobID provided.
        /// </summary>
        /// <param name="blobID"></param>
        /// <returns>A <see cref="BatchDocumentStepSettings"/></returns>
        public BatchDocumentStepSettings GetSettings(long blobID)
        {
            // 0 is the null blob-- a status step can validly have this blob ID
            if (blobID <= 0)
                return null;

            // A missing blob and an empty blob both come back with length zero, so both are
            // treated as having no settings.
            using (Stream blob = _blobCache.ReadBlob(blobID))
            { 
                if (blob.Length <= 0)
                {
                    // blob ID was not found (blob.Length will be 0 for _all_ invalid blob IDs, so can't distinguish between an invalid ID and an empty blob)
                    DiagnosticsLogger.WriteWarning("Status Step blob " + blobID.ToString() + " is empty or missing; step settings may be lost.");
                    return null;
                }

                try
                {
                    return (BatchDocumentStepSettings)_dataConSerializer.ReadObject(blob);
                }
                catch (SerializationException)
                {
                    // Some Settings data in blobs might have been stored using .NET XML serializer rather than DataContractSerializer.
                    DiagnosticsLogger.WriteWarning("Failed to deserialize BatchDocumentStep.Settings using DataContractSerializer; falling back on XmlSerializer.");
                    // The failed DataContractSerializer read has moved the stream, so it is
                    // rewound before the XmlSerializer fallback reads from the start.
                    blob.Position = 0;
                    XmlReaderSettings xmlReaderSettings = new XmlReaderSettings()
                    {
                        // Ensure that if this XML data has a DTD, it doesn't get processed (this would be unusual), so we also set the XmlResolver below... 
                        DtdProcessing = DtdProcessing.Ignore,
                        // Since we are using DtdProcessing.Ignore this resolver won't ever be used, but setting to
                        // null here reduces the XML re-serialization vulnerability described by CWE-611, https://cwe.mitre.org/data/definitions/611.html, as well as addresses other code scanner issues
                        XmlResolver = null                        
                    }; 
                    var xmlReader = XmlReader.Create(blob, xmlReaderSettings);
                    // A failure here is not caught, so a blob that neither serializer can read
                    // makes the whole lookup throw.
                    return (BatchDocumentStepSettings)_xmlSerializer.Deserialize(xmlReader);
                }
                    
            }
        }

        /// <summary>
        /// Gets the list of all the statuses with the documents ready to be processed by the given action for the user.
        /// </summary>
        /// <param name="scanQueueIDs">IDs of the scan queues whose all processes (active and completed) will be checked for statuses, whose status step status is working or waiting.</param>
        /// <param name="getDocSetCounts"><c>true</c> to request the statuses with the document counts.</param>
        /// <param name="getSubStatusSteps">
        /// <c>true</c> to request the sub status steps along with the statuses only if <paramref name="getDocSetCounts"/> is also set to <c>true</c>;
        /// otherwise, the sub status step is ignored.
        /// </param>
        /// <returns>
        /// Dictionary, with action's ID as keys and the list of the statuses with the documents ready to be processed by the given action, as value.
        /// Dictionary with empty list as value is also returned if <paramref name="scanQueueIDs"/> is empty list or the user does not have documents to be processed by the given actions
        /// in the <paramref name="scanQueueIDs"/>.
        /// </returns>
        public Dictionary<long, List<BatchDocumentStep>> GetAllowedDocStepsInAllProcessesByUser(List<long> scanQueueIDs, bool getDocSetCounts, bool getSubStatusSteps)
        {
            var actionWiseDocSteps = new Dictionary<long, List<BatchDocumentStep>>();
            // The IDs are split into chunks under the IN clause limit; each chunk adds its results
            // to the same dictionary, keyed by action ID.
            var chunkedScanQueueIDs = _batchUtil.Chunk(scanQueueIDs);

            foreach (var subSet in chunkedScanQueueIDs)
            {
                GetAllowedDocStepsInAllProcessesByUser(subSet, actionWiseDocSteps, getDocSetCounts, getSubStatusSteps);
            }
            return actionWiseDocSteps;
        }

        /// <summary>
        /// Saves the status queue step
        /// </summary>
        /// <param name="step">Status Queue step to Save</param>
        /// <returns>Status Queue ID</returns>
        public long SaveStatusQueue(BatchDocumentStep step)
        {
            // Settings are saved before the row is mapped so a newly inserted blob ID is already
            // on the step when it is written.
            if (_context.GetStatusStepCount(step.ID) > 0)
            {
                SaveSettings(step);
                var so = step.As<BatchDocumentStep, statusstep>();
                _context.UpdateStatusStep(so);
            }
            else
            {
                // A new step must not reuse a blob ID that came with the object, so the blob ID is
                // reset to zero to force SaveSettings to insert a fresh blob.
                step.OBBlobID = 0;
                SaveSettings(step);
                var so = step.As<BatchDocumentStep, statusstep>();
                _context.InsertStatusStep(so);
            }

            // The returned ID is the one the step already had; nothing here copies back an ID
            // assigned by the insert.
            return step.ID;
        }

        /// <summary>
        /// Saves the status queue security
        /// </summary>
        /// <param name="sqID">Scan Queue ID</param>
        /// <param name="statusQueueID">Status Queue ID</param>
        /// <param name="linkType">Link Type (0 = SCANNING_ACC_DENY, 1 = SCANNING_ACC_QUEUE, 2 = SCANNING_ACC_PROCESS)</param>
        public void SaveStatusQueueSecurityByScanQueue(long sqID, long statusQueueID, long linkType)
        {
            // Every group that can reach the scan queue gets the same link type on this step;
            // groups that have since lost queue access keep their existing rows.
            var ar = _scanQueue.GetUserGroupsWithScanQueueAccess(sqID);
            foreach (var groupid in ar)
            {
                var usergStatusStep = new usergstatusstep
                {
                    statusstepnum = statusQueueID,
                    usergroupnum = groupid,
                    linktype = linkType
                };
                // The count check turns this into an upsert, so calling it again for the same step
                // and group updates the link type instead of adding a duplicate row.
                if (_context.GetUsergStatusStepCount(statusQueueID, groupid) == 0)
                    _context.InsertUsergStatusStep(usergStatusStep);
                else
                    _context.UpdateUsergStatusStep(usergStatusStep);
            }
        }

        /// <summary>
        /// Deletes the steps that do not have scan batches of type process or queue.
        /// There will not be any dependent steps to the deleted step as we are deleting the orphaned steps.
        /// </summary>
        public void RemoveOrphanedSteps()
        {
            var orphanedSteps = _context.GetOrphanedSteps();
            foreach (var step in orphanedSteps)
            {
                TraceLogWriter.Write("Deleting Status Step Orphan: {0} {1}", step.statusstepnum, step.statusname);
                // Evaluator rows that point from or to the step are removed before the step
                // itself, so no evaluator is left referring to a deleted step.
                _context.DeleteStatusEvaluatorWithSource(step.statusstepnum);
                _context.DeleteStatusEvaluatorWithTarget(step.statusstepnum);
                _context.DeleteStatusStep(step.statusstepnum);
            }
        }

        /// <summary>
        /// Gets the scan queue ids having batches with at least one import step by the active user.
        /// </summary>
        /// <returns>
        /// The list containing <see cref="ScanQueue.ID"/>s of the matching scan queues.
        /// Or empty list if there are no matching scan queues.
        /// </returns>
        public List<long> GetScanQueueIDsContainingImportStepsByUser()
        {
            var scanQueueIDs = new List<long>();
            // The active user comes from the session, so this fails on an instance built without
            // one.
            var scanProcessXsqs = _context.GetScanQueueIDsContainingImportStepByUserID(_session.User.ID);
            if (scanProcessXsqs != null)
            {
                foreach (var scanQueueXBatch in scanProcessXsqs)
                {
                    scanQueueIDs.Add(scanQueueXBatch.scanqueuenum);
                }
            }
            return scanQueueIDs;
        }

        /// <summary>
        /// Inserts a location where the status step will appear in the diagram in an empty process (when convert a scan queue to process).
        /// </summary>
        /// <param name="statusStepID">Status Step ID</param>
        /// <param name="scanProcessID">Scan process ID</param>
        /// <param name="xPosition">X position on the diagram</param>
        /// <param name="yPosition">Y position on the diagram</param>
        public void InsertDefaultPosition(long statusStepID, long scanProcessID, long xPosition, long yPosition)
        {

            // An existing position is never overwritten; this only seeds a position for a step
            // that has none in this process.
            if (_context.GetScanprocessxssCount(statusStepID, scanProcessID) == 0)
            {
                var statusStep = new scanprocessxss
                {
                    statusstepnum = statusStepID,
                    scanprocessxsqnum = scanProcessID,
                    xpos = xPosition,
                    ypos = yPosition
                };
                _context.InsertScanprocessxss(statusStep);
            }
        }

        /// <summary>Gets the list of all the statuses with the documents ready to be processed by the given action for the user.</summary>
        /// <param name="scanQueueIDs">IDs of the scan queues whose all processes (active and completed) will be checked for statuses, whose status step status is working or waiting.</param>
        /// <param name="actionWiseDocSteps">The dictionary to fill with the actions and the statuses.</param>
        /// <param name="getDocSetCounts"><c>true</c> to request the statuses with the document counts.</param>
        /// <param name="getSubStatusSteps">
        /// <c>true</c> to request the sub status steps along with the statuses only if <paramref name="getDocSetCounts"/> is also set to <c>true</c>;
        /// otherwise, the sub status step is ignored.
        /// </param>
        private void GetAllowedDocStepsInAllProcessesByUser(IEnumerable<long> scanQueueIDs, Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps, bool getDocSetCounts, bool getSubStatusSteps)
        {
            if (getDocSetCounts)
            {
                if (getSubStatusSteps)
                {
                    GetAllowedDocStepsAndSubStepsInAllProcessesByUserWithCounts(scanQueueIDs, actionWiseDocSteps);
                }
                else
                {
                    GetAllowedDocStepsInAllProcessesByUserWithCounts(scanQueueIDs, actionWiseDocSteps);
                }
            }
            else
            {
                GetAllowedDocStepsInAllProcessesByUserWithoutCounts(scanQueueIDs, actionWiseDocSteps);
            }
        }

        /// <summary>Gets the list of all the statuses with the documents ready to be processed by the given action for the user.</summary>
        /// <param name="scanQueueIDs">IDs of the scan queues whose all processes (active and completed) will be checked for statuses, whose status step status is working or waiting.</param>
        /// <param name="actionWiseDocSteps">The dictionary to fill with the actions and the statuses.</param>
        private void GetAllowedDocStepsInAllProcessesByUserWithCounts(IEnumerable<long> scanQueueIDs, Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps)
        {
            // scanQueueIDs empty check must avoid sending empty IN clause to the database.
            if (!scanQueueIDs.Any())
            {
                return;
            }

            // Each row pairs one step with one process, so the same step can be added more than
            // once under its action if several processes match.
            var contexts = _context.GetAllDocStepsForUserWithCounts(_session.User.ID, new InClauseList(scanQueueIDs));
            foreach (var context in contexts)
            {
                var step = context.StatStep;
                var scanProcess = context.ScanProcess;
                var statusStep = new BatchDocumentStep(step) {
                    ActiveStep = scanProcess.active == 1,
                    ScanQueueID = scanProcess.scanqueuenum,
                    BatchCount = context.Count
                };
                List<BatchDocumentStep> statusSteps;
                if (actionWiseDocSteps.TryGetValue((long)statusStep.Action, out statusSteps))
                {
                    statusSteps.Add(statusStep);
                }
                else
                {
                    actionWiseDocSteps.Add((long)statusStep.Action, new List<BatchDocumentStep>() { statusStep });
                }
            }
        }

        /// <summary>Gets the list of all the statuses with the documents ready to be processed by the given action for the user.</summary>
        /// <param name="scanQueueIDs">IDs of the scan queues whose all processes (active and completed) will be checked for statuses, whose status step status is working or waiting.</param>
        /// <param name="actionWiseDocSteps">The dictionary to fill with the actions and the statuses.</param>
        private void GetAllowedDocStepsAndSubStepsInAllProcessesByUserWithCounts(IEnumerable<long> scanQueueIDs, Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps)
        {
            // scanQueueIDs empty check must avoid sending empty IN clause to the database.
            if (!scanQueueIDs.Any())
            {
                return;
            }

            var contexts = _context.GetAllDocStepsAndSubStepsForUserWithCounts(_session.User.ID, new InClauseList(scanQueueIDs));
            foreach (var context in contexts)
            {
                var statusStep = context.StatStep;
                // Each row carries a single sub status and its count; rows for the same step are
                // merged into one step holding several sub steps.
                var subStatus = (BatchDocumentSubStatus)context.SubStatus;
                var scanProcess = context.ScanProcess;
                var step = new BatchDocumentStep(statusStep) {
                    ActiveStep = scanProcess.active == 1,
                    ScanQueueID = scanProcess.scanqueuenum
                };
                var subStep = new BatchDocumentSubStep(subStatus) {
                    BatchCount = context.Count
                };
                step.SubStepList.Add(subStep);
                List<BatchDocumentStep> statusSteps;
                if (actionWiseDocSteps.TryGetValue(statusStep.actionnum, out statusSteps))
                {
                    // A step already listed under this action collects the new sub step, so each
                    // step ID appears at most once per action in this chunk.
                    var stepRecord = statusSteps.Find(s => s.ID == statusStep.statusstepnum);
                    if (stepRecord != null)
                    {
                        stepRecord.SubStepList.Add(subStep);
                    }
                    else
                    {
                        // When the step is new, it is added with the sub step that was already
                        // attached above, so no count is lost.
                        statusSteps.Add(step);
                    }
                }
                else
                {
                    actionWiseDocSteps.Add((long)step.Action, new List<BatchDocumentStep>() { step });
                }
            }
        }

        /// <summary>Gets the list of all the statuses with the documents ready to be processed by the given action for the user.</summary>
        /// <param name="scanQueueIDs">IDs of the scan queues whose all processes (active and completed) will be checked for statuses, whose status step status is working or waiting.</param>
        /// <param name="actionWiseDocSteps">The dictionary to fill with the actions and the statuses.</param>
        private void GetAllowedDocStepsInAllProcessesByUserWithoutCounts(IEnumerable<long> scanQueueIDs, Dictionary<long, List<BatchDocumentStep>> actionWiseDocSteps)
        {
            // scanQueueIDs empty check must avoid sending empty IN clause to the database.
            if (!scanQueueIDs.Any())
            {
                return;
            }

            var dataObjects = _context.GetAllDocStepsAndSubStepsForUserWithoutCounts(_session.User.ID, new InClauseList(scanQueueIDs));
            foreach (var dataObject in dataObjects)
            {
                // Each returned record holds both the step row and its process row, and both are
                // read from the same record.
                var statusStep = dataObject.GetDataObject<statusstep>();
                var scanProcess = dataObject.GetDataObject<scanprocessxsq>();
                var step = new BatchDocumentStep(statusStep) {
                    ActiveStep = scanProcess.active == 1,
                    ScanQueueID = scanProcess.scanqueuenum
                };
                List<BatchDocumentStep> statusSteps;
                if (actionWiseDocSteps.TryGetValue((long)step.Action, out statusSteps))
                {
                    statusSteps.Add(step);
                }
                else
                {
                    actionWiseDocSteps.Add((long)step.Action, new List<BatchDocumentStep>() { step });
                }
            }
        }

        /// <summary>
        /// Saves the settings
        /// </summary>
        /// <param name="step">Status Step whose settings need to be saved</param>
        private void SaveSettings(BatchDocumentStep step)
        {
            if (step.Settings == null)
                return;
            using (MemoryStream blob = new MemoryStream())
            {
                // The serializer is built for the runtime type of Settings, so a subclass is
                // written with its own contract.
                _dataConSerializer.WriteObject(step.Settings.GetType(), blob, step.Settings);
                // The stream is rewound after writing so the blob store reads the serialized bytes
                // from the beginning.
                blob.Position = 0;

                // Zero or below means no blob exists yet; the new blob ID is stored on the step so
                // the caller saves it with the row.
                if (step.OBBlobID <= 0) //No previously-written blob, so insert
                    step.OBBlobID = _blobCache.InsertBlob(blob);
                else //this step has written blobs before, so update
                    _blobCache.UpdateBlob(blob, step.OBBlobID);
            }
        }
    }

    /// <summary>
    /// Wrapper class to implement dependency injection
    /// </summary>
    public class DataContractSerializerWrapper
    {
        /// <summary>
        /// Wrapper for reading the stream via DataContractSerializer
        /// </summary>
        /// <param name="stream"></param>
        /// <returns></returns>
        public virtual object ReadObject(Stream stream)
        {
            // Reads always target the BatchDocumentStepSettings contract, whatever type was used
            // when the blob was written.
            var dataConSerializer = new DataContractSerializer(typeof(BatchDocumentStepSettings));
            return dataConSerializer.ReadObject(stream);
        }
        public virtual void WriteObject(Type type,Stream stream, object graph)
        {
            // A new serializer is built for the given type on each call, so one wrapper can write
            // any settings type.
            var dataConSerializer = new DataContractSerializer(type);
            dataConSerializer.WriteObject(stream, graph);
        }
    }

    /// <summary>
    /// Wrapper class to implement dependency injection
    /// </summary>
    public class XmlSerializerWrapper
    {
        /// <summary>
        /// Wrapper method for XmlSerializer
        /// </summary>
        /// <param name="reader"></param>
        /// <returns></returns>
        public virtual object Deserialize(XmlReader reader)
        {
            // This is only used as a fallback for blobs that the DataContractSerializer cannot
            // read.
            var xmlSerializer = new System.Xml.Serialization.XmlSerializer(typeof(BatchDocumentStepSettings));
            return xmlSerializer.Deserialize(reader);
        }
    }
}
