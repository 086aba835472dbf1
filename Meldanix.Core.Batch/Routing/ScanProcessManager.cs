/*
 * Builds and filters the ordered list of batch-status steps that scan queues move batches through,
 * and moves batches and custom-process document sets between those steps. A per-datasource, cached
 * list of queue properties is cloned into a default process in the constructor.
 * FilterScanProcessFromScanQueueList then trims that clone according to licensing, the queues'
 * feature flags and the user's group security. Batch counts from BatchDataAccess are added onto
 * the remaining steps. The static methods find an IProcessStep by reflection and hand transitions
 * to ScanProcessTransitioner, or hand custom-process documents to DocumentRouter. The session's
 * cache entry for ScanProcesses and a static once-only reconcile flag are the state shared between
 * calls.
 */
using Meldanix.Configuration.ChangeRecorder;
using System.Collections.Generic;
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Serialization;

using Meldanix.Authentication;
using Meldanix.BarCodes;
using Meldanix.Common.Core;
using Meldanix.Core.Configuration;
using Meldanix.Core.Data;
using Meldanix.Core.License;
using Meldanix.Core.Properties;
using Meldanix.Core.Scanning.Data;
using Meldanix.Data;
using Meldanix.Impersonation;
using Meldanix.Logging;
using Meldanix.Rendering;
using Meldanix.Rendering.Common;
using Meldanix.Rendering.Convertors;
using Meldanix.Scanning;
using Meldanix.Security;
using Meldanix.Types;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace Meldanix.Core.Batch.Routing
{
    /// <summary>
    /// Instances hold one session plus a snapshot of the datasource's queue properties taken at
    /// construction, so a manager should not outlive the session it was built for; static members
    /// work from an explicitly passed session instead.
    /// </summary>
    public class ScanProcessManager
    {
        #region Class Members
        /// <summary>
        /// Document type group id
        /// </summary>
        public const int SYSTEMDOCUMENTTYPEGROUP = 1;
        private Session _session;
        /// <summary>
        /// License manager for the session's datasource; it decides whether two license-dependent
        /// statuses stay in a filtered process.
        /// </summary>
        private LicenseManager _lm;
        /// <summary>
        /// Wraps the datasource's ordered queue-properties list; its order defines the order of
        /// steps in every process this instance builds.
        /// </summary>
        AllQueuesSubClass _allQueuesClass;
        /// <summary>
        /// Statuses hidden from the current user by user-group security, from
        /// GetExcludedStatusList; it stays null for service accounts, and it is only read when the
        /// account is not a service account.
        /// </summary>
        private HashSet<BatchStatus> _overridenStatusQueueList;
        /// <summary>
        /// Full, unfiltered process with one step per queue property, in datasource order;
        /// filtering always works on a clone so this template is never trimmed.
        /// </summary>
        private ScanProcess _defaultScanProcess;
        public static Object SyncLock = new Object();
        public static Dictionary<Int64, Int64> BatchACRequests = new Dictionary<long, long>();
        private static HashSet<Guid> _usedGuids = new HashSet<Guid>();
        /// <summary>
        /// Target statuses that a batch on a custom scan process can be moved to without first
        /// being set to CustomStarted and having its documents reconciled into the active process.
        /// </summary>
        private static readonly HashSet<BatchStatus> _customBatchStatusWhiteList = new HashSet<BatchStatus> { BatchStatus.CustomStarted, BatchStatus.CommitSuccess, BatchStatus.ImportSuccess, BatchStatus.Deleted, BatchStatus.AllQueues, BatchStatus.DynamicStepStart };

        /// <summary>
        /// Set once by ReconcileProcesses and never cleared, so the reconcile runs once per process
        /// lifetime for all sessions and datasources together.
        /// </summary>
        private static bool _reconciled = false;
        /// <summary>
        /// Shared loader that GetScanProcess passes to CoreUtility, so the queue list is read from
        /// data access only when no cached copy exists for the datasource.
        /// </summary>
        private static DatasourceLoader<QueuePropertiesList> _datasourceLoader = new DatasourceLoader<QueuePropertiesList>(loadDatasource);
        #endregion

        # region Constructors and Loaders

        #region Session Only Constructor
        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// <param name="session"></param>
        public ScanProcessManager(Session session)
        {
            // The datasource name from the session selects both the license manager and the cached
            // queue list, so both reflect the same datasource.
            this._session = session;
            this._lm = LicenseManager.GetLicenseManager(this._session.DataSourceName);
            // The queue list comes from the per-datasource cache, so every manager on the same
            // datasource starts from the same queue properties.
            this._allQueuesClass = new AllQueuesSubClass(ScanProcessManager.GetScanProcess(this._session.DataSourceName));

            _defaultScanProcess = new ScanProcess();
            // One StatusStep per queue property, added in the list's order, so step order matches
            // datasource order.
            foreach (var p in _allQueuesClass.AllQueues)
                _defaultScanProcess.Add(new StatusStep(p));

            // Group-based exclusions are only computed for users who are not service accounts,
            // which matches the guard in FilterScanProcessFromScanQueueList that reads this set.
            if (session.User.Settings.ServiceAccount == false)
                this._overridenStatusQueueList = GetExcludedStatusList(this._session);
        }

        #endregion

        #endregion

        #region Properties

        /// <summary>
        /// Returns the status IDs of the full evaluated process for one queue: filtered without
        /// display security, with CommitSuccess dropped, batch counts applied, and the commit
        /// statuses merged into one CommitStart step by evaluateIncompleteCommit.
        /// </summary>
        public List<long> GetCustomProcessStatusIDs(ScanQueue scanQueue)
        {
            ScanQueueProcess process = new ScanQueueProcess();
            ScanQueueList tempList = new ScanQueueList();
            tempList.Add(scanQueue);
            
            var statusIds = evaluateEntireScanProcess(tempList).Select(p=> p.StatusID).ToList();
            
            return statusIds;
        }

        /// <summary>
        /// Builds a custom process from the queue's full evaluated process and saves it through the
        /// registered scan-process data access. When no queue has the given ID, nothing is saved.
        /// </summary>
        public void CreateDefaultCustomProcess(long sqID)
        {
            ScanQueueProcess process = new ScanQueueProcess();
            ScanQueue queue = ScanQueue.FromID(_session.DataSourceName, sqID);
            if (queue != null)
            {
                ScanQueueList tempList = new ScanQueueList();
                tempList.Add(queue);
                
                ScanProcess generatedProcess = this.evaluateEntireScanProcess(tempList);
                process.ProcessDetails = new ScanQueueProcessDetails()
                {
                    StartID = Guid.Empty,
                    SubProcess = false,
                    Custom = true,
                    Process = generatedProcess
                };

                // The name is the queue name followed by RevisionID plus one; for a queue named
                // "Mail" whose process has RevisionID 0, the saved name is "Mail 1".
                process.ProcessName = string.Format("{0} {1}", queue.Name, process.RevisionID + 1);
                process.ScanQueueID = sqID;
                process.Active = true;
                ScanProcessDataAccessRegistry.Instance.GetService().Create(_session).SaveCustomScanProcess(process);
            }
        }

        /// <summary>
        /// Gets the default filtered process for all of the session's queues and adds the
        /// workstation's batch counts onto matching steps. Counts for statuses without a step in
        /// the filtered process are ignored, and steps with no count keep whatever count they
        /// already had.
        /// </summary>
        public ScanProcess GetDefaultScanProcessWithBatchCounts()
        {
            var queueList = ScanQueue.GetScanQueues(_session);
            var process = FilterScanProcessFromScanQueueList(queueList);
            var batchCountAccess = new BatchDataAccess(_session);
            // Counts are requested only for the queues in the list and for the statuses that
            // survived filtering, and they are limited to the session's workstation.
            var batchCounts = batchCountAccess.GetStatusCountsByScanQueue(queueList.Select(sq => sq.ID), process.Select(step => step.StatusID), _session.Workstation.ID);
            foreach (var batchCount in batchCounts)
            {
                var status = process.Find(step => step.StatusID == batchCount.Key);
                if (status != null)
                    status.BatchCount += batchCount.Value;
            }
            return process;
        }

        /// <summary>
        /// Returns the process for the passed in session.
        /// </summary>
        /// <param name="session">Extended HyperFind session representing the current HyperFind session</param>
        /// <param name="applyDisplaySecurity">True if the user should only see the scan queues they have access too. Default is true.</param>
        /// <param name="includeCommitted"></param>
        /// <returns></returns>
        public ScanProcess GetDefaultScanProcess(Session session, bool applyDisplaySecurity = true, bool includeCommitted = true)
        {
            //Create scan queue list that has all scan queues contained within
            ScanQueueList queueList = ScanQueue.GetScanQueues(session);

            // Display security and the committed status are both controlled by the caller here,
            // unlike GetDefaultScanProcessWithBatchCounts, which always uses the defaults.
            return FilterScanProcessFromScanQueueList(queueList, applyDisplaySecurity, includeCommitted);

        }

        /// <summary>
        /// Finds the queue by ID in the datasource's full queue list and evaluates its process with
        /// batch counts. In that evaluation, steps marked ContentRequired that hold no batches are
        /// removed. Returns null when the datasource has no queues or none has the given ID.
        /// </summary>
        public ScanProcess GetScanProcessByQueueNum(long queueNum, bool applyDisplaySecurity = true, bool includeCommitted = false)
        {
            //Check retultList
            ScanProcess resultList = null;
            if (resultList == null)
            {
                //Query queue list
                ScanQueueList queueList = ScanQueue.GetScanQueues(this._session.DataSourceName);
                if (queueList != null && queueList.Count > 0)
                {
                    var queue = queueList.Find(queueNum);
                    if (queue != null)
                    {
                        ScanQueueList sqList = new ScanQueueList();
                        sqList.Add(queue);
                        return evaluateScanProcess(sqList, applyDisplaySecurity, includeCommitted, true);
                    }
                }
            }
            else
                return resultList;

            return null;
        }

        /// <summary>
        /// Returns the batch process for the users current scan queue.
        /// </summary>
        /// <param name="queueList">List of a single scan queue</param>
        /// <returns></returns>
        public ScanProcess GetScanProcessByScanQueues(ScanQueueList queueList, bool includeCommitted = true, bool getBatchCounts = true)
        {
            if (queueList != null && queueList.Count > 0)
            {
                return evaluateScanProcess(queueList, true, includeCommitted, getBatchCounts);
            }
            return null;
        }

        /// <summary>
        /// Gets the updated ScanProcess without needing to regenerate it every-time.  Usually used if 
        /// only the batch counts are neccesary
        /// </summary>
        /// <param name="queueList"></param>
        /// <returns></returns>
        public ScanProcess GetUpdatedProcessQueue(ScanQueueList queueList)
        {
            if (queueList != null && queueList.Count > 0)
            {
                ScanProcess returnProcess = UpdateScanProcess(queueList);

                this._session.Cache.AddItem(CacheKey.ScanProcesses, returnProcess, true);

                return (returnProcess);
            }
            return null;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Builds a (queue, process) pair for each queue displayed to the user's workstation whose
        /// process is not custom, giving each the filtered process with counts, and returns the
        /// pairs in ascending queue SortOrder.
        /// </summary>
        public List<Tuple<ScanQueue, ScanQueueProcess>> GetQueueProcess()
        {
            var queues = ScanQueue.GetDisplayedScanQueuesForUserWorkstation(this._session);
            List<Tuple<ScanQueue, ScanQueueProcess>> processes = new List<Tuple<ScanQueue, ScanQueueProcess>>();
            Dictionary<long, List<long>> customProcessStatusIDLookup = new Dictionary<long, List<long>>();
            ScanQueueList customProcesses = new ScanQueueList();

            foreach (ScanQueue queue in queues)
            {
                ScanQueueProcess process = new ScanQueueProcess
                {
                    ScanQueueID = queue.ID,
                    Active = true,
                    ProcessDetails = new ScanQueueProcessDetails
                    {
                        StartID = Guid.Empty,
                        SubProcess = false,
                        Custom = false
                    }
                };

                // Queues with a custom process do not get a pair here; only their status IDs are
                // computed.
                if (queue.CustomScanProcess)
                {
                    customProcessStatusIDLookup.Add(process.ScanQueueID, GetCustomProcessStatusIDs(queue));
                    customProcesses.Add(queue);
                }
                else
                {
                    process.ProcessDetails.Process = GetScanProcessByScanQueues(new ScanQueueList { queue });
                    processes.Add(new Tuple<ScanQueue, ScanQueueProcess>(queue, process));
                }
            }

            List<Tuple<ScanQueue, ScanQueueProcess>> customQueueProcesses = new List<Tuple<ScanQueue, ScanQueueProcess>>();
            processes.AddRange(customQueueProcesses);

            // Sort
            processes.Sort((x, y) =>
            {
                return x.Item1.SortOrder.CompareTo(y.Item1.SortOrder);
            });

            return processes;

        }

        /// <summary>
        /// Returns all the document steps indexed by their action for the list of legacy scan queues passed in
        /// </summary>
        /// <param name="legacyScanQueues">Scan queues (must be legacy)</param>
        /// <returns>Document steps indexed by action</returns>
        public Dictionary<long, List<BatchDocumentStep>> GetAllowedDocStepsForLegacyScanQueues(ScanQueueList legacyScanQueues)
        {
            Dictionary<long, List<BatchDocumentStep>> docsteps = new Dictionary<long, List<BatchDocumentStep>>();
            if (legacyScanQueues.Count > 0)
            {
                BatchDataAccess batchDA = new BatchDataAccess(_session);

                ScanProcess scanprocess = this.evaluateScanProcess(legacyScanQueues);
                for (int i = 0; i < scanprocess.Count; i++)
                {
                    //Get the batch document status mapping
                    StatusQueueActionMapping batchDocumentMapping = ScanProcess.GetBatchDocumentActionMapping((BatchStatus)scanprocess[i].StatusID);

                    //If a document mapping is available
                    if (batchDocumentMapping != null)
                    {
                        BatchDocumentStep docstep = new BatchDocumentStep();
                        //Instantiate the document step
                        docstep.Action = batchDocumentMapping.BatchDocumentAction;
                        docstep.Name = batchDocumentMapping.BatchDocumentStatusName;
                        docstep.Status = batchDocumentMapping.BatchStatus;
                        docstep.BatchCount = scanprocess[i].BatchCount;

                        List<BatchDocumentStep> docsteplist = new List<BatchDocumentStep>();
                        // The key is the action cast to int, and it widens to the dictionary's
                        // long key, so the lookup and the insert further down use the same key.
                        if (docsteps.TryGetValue((int)batchDocumentMapping.BatchDocumentAction, out docsteplist))
                        {
                            // Under the Unknown or CommitDocuments action, CommitStart, CommitFail
                            // and Invalidation are folded into one entry: once any of them is in
                            // the list, later ones only add their count to the list's first entry.
                            // For example, CommitStart with 3 batches and then CommitFail with 2
                            // give one entry counting 5.
                            if (batchDocumentMapping.BatchDocumentAction == BatchDocumentAction.Unknown || batchDocumentMapping.BatchDocumentAction == BatchDocumentAction.CommitDocuments)
                                if (batchDocumentMapping.BatchStatus == BatchStatus.CommitStart || batchDocumentMapping.BatchStatus == BatchStatus.CommitFail || batchDocumentMapping.BatchStatus == BatchStatus.Invalidation)
                                    if (docsteplist.Any(match => (match.Status == BatchStatus.CommitStart || match.Status == BatchStatus.CommitFail || match.Status == BatchStatus.Invalidation)))
                                    { docsteplist[0].BatchCount += scanprocess[i].BatchCount; continue; }

                            docsteplist.Add(docstep);
                        }
                        else
                        {
                            docsteps.Add((int)docstep.Action, new List<BatchDocumentStep>() { { docstep } });
                        }
                    }
                }
            }

            return docsteps;
        }



        /// <summary>
        /// Passes straight to the registered status-step data access, which returns the allowed
        /// document steps across the processes of the listed custom queues, keyed by action.
        /// </summary>
        public Dictionary<long, List<BatchDocumentStep>> GetAllAllowedDocStepsForCustomScanQueues(List<long> customScanQueueIds, bool getDocSetCounts, bool getSubStatusSteps)
        {
            var statusStepData = StatusStepDataAccessRegistry.Instance.GetService().Create(_session);

            return statusStepData.GetAllowedDocStepsInAllProcessesByUser(customScanQueueIds, getDocSetCounts, getSubStatusSteps);
        }





        /// <summary>
        /// Maps each queue in the list to its total batch count over the statuses of its filtered
        /// process on this workstation. Every queue is present in the result, with 0 when it has no
        /// batches, and an empty dictionary comes back when no process is found.
        /// </summary>
        public Dictionary<ScanQueue, long> GetBatchCountsByScanQueues(ScanQueueList scanQueueList)
        {
            BatchDataAccess batchDA = new BatchDataAccess(this._session);

            var scanProcess = this.GetScanProcessByScanQueues(scanQueueList, true, true);
            if (scanProcess == null)
                return new Dictionary<ScanQueue, long>();

            Dictionary<ScanQueue, long> result = new Dictionary<ScanQueue, long>();
            var legacyBatchCounts = batchDA.GetBatchCountsByLegacyScanQueue(scanQueueList.Select(sq => sq.ID), scanProcess.Select(sp => sp.StatusID), this._session.Workstation.ID);

            foreach (ScanQueue item in scanQueueList)
            {
                // The queue objects themselves are the keys, so the count query's results, which
                // are keyed by queue ID, are matched back to them by ID below.
                if (!result.ContainsKey(item))
                    result.Add(item, 0);
            }

            foreach (KeyValuePair<long, long> batchCount in legacyBatchCounts)
            {
                ScanQueue matchingKey = result.Keys.Where(key => key.ID == batchCount.Key).SingleOrDefault();
                if (matchingKey != null)
                    result[matchingKey] += batchCount.Value;
            }
            return result;
        }

        /// <summary>
        /// Creates a scan process by filtering-out unwanted statuses, depending on the scan queues passed in.  Scan Queue
        /// site specific batch statuses (i.e. QA Manager Resolution) are not in the default scan process as of 
        /// Unity 2.0 so it is not neccessary to filter on those statuses.
        /// </summary>
        /// <returns></returns>
        public ScanProcess FilterScanProcessFromScanQueueList(ScanQueueList queueList, bool applyDisplaySecurity = true, bool includeCommitted = true)
        {
            var allowedStatuses = new HashSet<BatchStatus>();
            // Works on a clone so the instance's default process keeps every step for later calls.
            var newProcess = this._defaultScanProcess.Clone() as ScanProcess;

            allowedStatuses.AddRange(this._allQueuesClass.AllQueues.Select(qp => (BatchStatus)qp.StatusID));
            // These statuses are always taken out of the drop set, so their steps stay in every
            // filtered process no matter the flags or licenses.
            allowedStatuses.Remove(BatchStatus.AllQueues);
            allowedStatuses.Remove(BatchStatus.AllStarted);
            allowedStatuses.Remove(BatchStatus.IndexStart);
            allowedStatuses.Remove(BatchStatus.CommitIncomplete);
            allowedStatuses.Remove(BatchStatus.CommitStart);
            allowedStatuses.Remove(BatchStatus.CommitFail);
            allowedStatuses.Remove(BatchStatus.CommitPartial);
            allowedStatuses.Remove(BatchStatus.Invalidation);
            allowedStatuses.Remove(BatchStatus.ImportSuccess);
            // includeCommitted true keeps the CommitSuccess step; false leaves it in the drop set,
            // so the step is removed.
            if (includeCommitted)
                allowedStatuses.Remove(BatchStatus.CommitSuccess);

            #region Remove Licensed Product Section
            // When either of the two listed product types is licensed, the PendingApproval step is
            // kept.
            if (_lm.IsProductLicensed(ProductType.OnBaseWebForms) || _lm.IsProductLicensed(ProductType.OnBaseThinClient))
                allowedStatuses.Remove(BatchStatus.PendingApproval);

            if (_lm.IsProductLicensed(ProductType.OnBaseMedRecords))
                allowedStatuses.Remove(BatchStatus.DocumentHoldout);

            #endregion Remove Licensed Product Section

            #region Remove Scan Queue Section

            // Each queue's flags only keep statuses and never drop them, so for several queues the
            // result is the union of what each queue needs.
            foreach (ScanQueue scanQ in queueList)
            {

                // Import steps are kept when the queue does not exclude disconnected scanning.
                if (!scanQ.ExcludeDisconnectedScanning)
                {
                    allowedStatuses.Remove(BatchStatus.ImportProcessing);
                    allowedStatuses.Remove(BatchStatus.ImportStart);
                    allowedStatuses.Remove(BatchStatus.ImportFail);
                }
                if (scanQ.QAIndexQuality)
                {
                    allowedStatuses.Remove(BatchStatus.IndexResolution);
                    allowedStatuses.Remove(BatchStatus.QAIndexStart);
                    allowedStatuses.Remove(BatchStatus.IndexIncomplete);
                    allowedStatuses.Remove(BatchStatus.IndexError);
                    allowedStatuses.Remove(BatchStatus.IndexFailed);
                }

                if (scanQ.ImageProcessQueue)
                {
                    allowedStatuses.Remove(BatchStatus.ImageProcess);
                    allowedStatuses.Remove(BatchStatus.ImageProcessError);
                }

                if (scanQ.QAImageQuality)
                {
                    allowedStatuses.Remove(BatchStatus.IndexResolution);
                    allowedStatuses.Remove(BatchStatus.ImageResolution);
                }

                if (scanQ.BarcodeQueue)
                    allowedStatuses.Remove(BatchStatus.BarCodeRecognition);

                if (scanQ.UseDocumentSeparationQueue)
                    allowedStatuses.Remove(BatchStatus.DocumentSeparation);
                if (scanQ.AdvancedCaptureQueue)
                    allowedStatuses.Remove(BatchStatus.AdvancedCapture);
                if (scanQ.AdvancedCaptureQueue)
                    allowedStatuses.Remove(BatchStatus.AdvancedCaptureResolution);
                if (scanQ.IntelligentCaptureEOBQueue)
                    allowedStatuses.Remove(BatchStatus.ReverseEOB);
                if (scanQ.IntelligentCaptureEOBQueue)
                    allowedStatuses.Remove(BatchStatus.ForwardEOB);
                if (scanQ.IntelligentCaptureAPQueue)
                    allowedStatuses.Remove(BatchStatus.DocumentPrep);
                if (scanQ.IntelligentCaptureAPQueue)
                    allowedStatuses.Remove(BatchStatus.FIPs);
                if (scanQ.UseQueueSortingQueue)
                    allowedStatuses.Remove(BatchStatus.StartDocTypeRecognition);
                if (scanQ.UseScanQueuePostIndexSorting)
                    allowedStatuses.Remove(BatchStatus.StartSorting);
                if (scanQ.ExternalIndexing)
                    allowedStatuses.Remove(BatchStatus.ExternalIndexingQueue);

                if (scanQ.DoubleBlindIndex)
                {
                    allowedStatuses.Remove(BatchStatus.PrimaryIndexResolution);
                    allowedStatuses.Remove(BatchStatus.SecondaryIndexResolution);
                }

                if (scanQ.ManagerResolutionQueue)
                    allowedStatuses.Remove(BatchStatus.ManagerResolution);

                if (scanQ.EOBSeparator)
                    allowedStatuses.Remove(BatchStatus.PrepareForEOBSeparation);

                if (scanQ.UseDocumentReindexQueue)
                {
                    allowedStatuses.Remove(BatchStatus.ReIndexStart);
                    allowedStatuses.Remove(BatchStatus.ReIndexComplete);
                }

                if (scanQ.FullPageOCRDocuments)
                {
                    allowedStatuses.Remove(BatchStatus.FullPageOCR);
                    allowedStatuses.Remove(BatchStatus.TextRecognition);
                    allowedStatuses.Remove(BatchStatus.OCRResolution);
                }

                if (scanQ.ConvertToPDF)
                    allowedStatuses.Remove(BatchStatus.ConvertToPDF);

                // Keep custom statuses for a custom process queue
                if (scanQ.CustomProcessQueue)
                {
                    allowedStatuses.Remove(BatchStatus.CustomStart);
                    allowedStatuses.Remove(BatchStatus.CustomStopQueue);
                }

                if (scanQ.ArchiveLinkQueue)
                {
                    allowedStatuses.Remove(BatchStatus.ExportToArchiveLink);
                    allowedStatuses.Remove(BatchStatus.ExportToArchiveLinkStep);
                }

                if (scanQ.EISPreindexQueue)
                {
                    allowedStatuses.Remove(BatchStatus.EISPreindexStep);
                }
                if (scanQ.EISPostindexQueue)
                {
                    allowedStatuses.Remove(BatchStatus.EISPostindexStep);
                }
                if (scanQ.EISPrecommitQueue)
                {
                    allowedStatuses.Remove(BatchStatus.EISPrecommitStep);
                }

            }

            #endregion

            //If the calling session has the flag set to apply display security, remove the queues not allowable for this user.
            if (applyDisplaySecurity == true && this._session.User.Settings.ServiceAccount == false)
            {
                foreach (var status in this._overridenStatusQueueList)
                {
                    allowedStatuses.Add(status);
                    QueueProperties props = null;
                    int i = -1;

                    // Linear search for the queue properties of the excluded status; if none
                    // match, props stays null and only the status itself is dropped.
                    for (i = 0; i < this._allQueuesClass.AllQueues.Count; i++)
                    {
                        if (_allQueuesClass.AllQueues[i].StatusID == (long)status)
                        {
                            props = this._allQueuesClass.AllQueues[i];
                            break;
                        }
                    }

                    // In process follow, if the gap is one position, just allow the next status
                    if (props != null)
                    {
                        // When the excluded status has an in-progress step after it, the step that
                        // follows it in datasource order is dropped too. For example, with
                        // datasource order [IndexStart, X, Y], excluding IndexStart with
                        // InProgressFollows set also drops X.
                        if (props.InProgressFollows)
                        {
                            QueuePropertiesList allQueues = this._allQueuesClass.AllQueues;
                            QueueProperties nextQueue = allQueues.ElementAt(i + 1);

                            allowedStatuses.Add((BatchStatus)nextQueue.StatusID);
                        }
                        // Add in the extra statuses that follow full page OCR
                        else if (props.StatusID == 14)
                        {
                            allowedStatuses.Add(BatchStatus.TextRecognition);
                            allowedStatuses.Add(BatchStatus.OCRResolution);
                        }

                        else if (props.StatusID == 51)
                        {
                            allowedStatuses.Add(BatchStatus.AdvancedCaptureResolution);
                        }

                        else if (props.StatusID == 67)
                        {
                            allowedStatuses.Add(BatchStatus.FIPs);
                        }

                        else if (props.StatusID == 77)
                        {
                            allowedStatuses.Add(BatchStatus.DynamicStepStart);
                        }
                        else if (props.StatusID == 79)
                        {
                            allowedStatuses.Add(BatchStatus.ForwardEOB);
                        }
                        else if (props.StatusID == 46)
                        {
                            allowedStatuses.Add(BatchStatus.ImageProcessError);
                        }
                    }
                }
            }

            // Statuses already absent from the clone have no matching step, so only steps still
            // present are removed.
            foreach (BatchStatus status in allowedStatuses)
                newProcess.Remove(newProcess.Find(match => match.StatusID == (long)status));

            return newProcess;
        }

        /// <summary>
        /// Updates the amount of batches in each step of the scan process.
        /// </summary>
        /// <returns></returns>
        private ScanProcess UpdateScanProcess(ScanQueueList queueList)
        {
            var transientBatchStatusList = new List<long>(new long[] { (long)BatchStatus.CommitStart, (long)BatchStatus.CommitFail, (long)BatchStatus.CommitPartial, (long)BatchStatus.Invalidation});

            // Get the current cached scan process
            ScanProcess scanProcess;
            _session.Cache.TryAddItem<ScanProcess>(CacheKey.ScanProcesses, () => this.evaluateScanProcess(queueList, true, true), out scanProcess);

            BatchDataAccess batchAccess = new BatchDataAccess(_session);
            StatusStep tempStep = null;
            BatchStatus status = BatchStatus.CommitStart;

            // Reset the batch counts
            for (int i = 0; i < scanProcess.Count; i++)
            {
                // Counts are cleared before they are added up, so repeated refreshes do not
                // accumulate.
                scanProcess[i].BatchCount = 0;
                var temp = scanProcess[i].StatusID;
            }

            // Create the quick query dictionary
            Dictionary<long, StatusStep> statusIDAndStepDictionary = CreateStatusIDAndStepDictionary(scanProcess);

            // Counts are requested only for statuses that have a step in the cached process,
            // limited to the session's workstation.
            Dictionary<Int64, long> batchStatusCounts = batchAccess.GetStatusCountsByScanQueue(queueList.Select((sq) => { return sq.ID; }), statusIDAndStepDictionary.Keys, _session.Workstation.ID);

            // Update the batch counts
            foreach (var item in batchStatusCounts)
            {
                StatusStep oldBatchCount = statusIDAndStepDictionary[item.Key];
                if (oldBatchCount != null)
                {
                    oldBatchCount.BatchCount += item.Value;
                }
            }

            // The returned process is a new list holding the same step objects that sit in the
            // cache.
            var returnProcess = new ScanProcess();

            returnProcess.AddRange(statusIDAndStepDictionary.Values);

            return returnProcess;
        }

        /// <summary>
        /// Indexes steps by status ID. Status IDs must be unique within the process, because
        /// Dictionary.Add throws on a repeated key. A null or empty process gives an empty
        /// dictionary.
        /// </summary>
        private static Dictionary<long, StatusStep> CreateStatusIDAndStepDictionary(ScanProcess scanprocessList)
        {
            Dictionary<long, StatusStep> statusid_and_step_dictionary = new Dictionary<long, StatusStep>();
            if (scanprocessList != null && scanprocessList.Count > 0)
            {
                foreach (var item in scanprocessList)
                {
                    statusid_and_step_dictionary.Add(item.StatusID, item);
                }

            }
            return statusid_and_step_dictionary;
        }

        /// <summary>
        /// Filters the default process for the queues; when counts are requested, it adds them and
        /// then drops steps that require content but hold no batches. Steps not marked
        /// ContentRequired remain even at zero.
        /// </summary>
        private ScanProcess evaluateScanProcess(ScanQueueList queueList, bool applyDisplaySecurity = true, bool includeCommitted = true, bool getBatchCounts = true)
        {
            ScanProcess process = FilterScanProcessFromScanQueueList(queueList, applyDisplaySecurity, includeCommitted);

            if (getBatchCounts)
            {
                GetBatchCountsForProcess(process, queueList);
                // Remove zero'ed out steps that a queue doesn't have, this is only done for display statuses
                // Since process steps are not always associated with a display status
                process.RemoveAll(step => step.ContentRequired && step.BatchCount == 0);
            }
            return process;
        }

        private ScanProcess FilterScanProcess(ScanQueueList queueList, bool includeCommitted, bool combineIncompleteCommit, bool skipContentRequired, long scanProcessByScanQueueNumID, QueuePropertiesList processQueues, ref ScanProcess process)
        {
            //Filter out default process queues
            var allowedStatuses = new HashSet<BatchStatus>();
            allowedStatuses.AddRange(processQueues.Select(qp => (BatchStatus)qp.StatusID));

            //Retrieves list of status queues associated with scan queues passed in.
            LicenseManager licenseManager = LicenseManager.GetLicenseManager(_session.DataSourceName);
            return process;
        }

        /// <summary>
        /// Builds the complete process for the queues without display security and without the
        /// CommitSuccess step, with counts taken from zero. It then folds the commit-related
        /// statuses into a single CommitStart step.
        /// </summary>
        private ScanProcess evaluateEntireScanProcess(ScanQueueList queueList)
        {
            ScanProcess process = FilterScanProcessFromScanQueueList(queueList, false, false);
            //Check the scan queues to see if the initiate workflow checkbox is enabled
            //If it is, then don't include the import steps because they're implicitly removed by
            //the workflow settings
            bool initiateCheck = queueList.Any(sq => sq.InitiateWorkflow);

            foreach (StatusStep step in process)
            {
                if (initiateCheck)
                {
                    if (step.StatusID == (long)BatchStatus.AllStarted || step.StatusID == (long)BatchStatus.IndexStart)
                    {
                        step.RawSettings = 2;
                    }
                }
                // Counts are cleared on every step before GetBatchCountsForProcess adds to them,
                // so the result reflects only the current query.
                step.BatchCount = 0;
            }
            GetBatchCountsForProcess(process, queueList);
            // This must run after counts are applied, because it sums the counts of the commit
            // statuses into the replacement step.
            evaluateIncompleteCommit(ref process, _allQueuesClass.AllQueues);
            return process;
        }

        /// <summary>
        /// Adds counts for the queues onto the given process, using the statuses of the session's
        /// default process (display security applied, CommitSuccess kept) as the query's status
        /// list. A status with batches but no step in the process gets the matching step from that
        /// default process, with the count added, appended at the end.
        /// </summary>
        private void GetBatchCountsForProcess(ScanProcess process, ScanQueueList queueList)
        {
            ScanProcess allProcess = GetDefaultScanProcess(this._session); ;
            BatchDataAccess batchAccess = new BatchDataAccess(_session);
            // The default process is built again on every call, which reads the session's queue
            // list and the group exclusions once more.
            Dictionary<long, long> batchStatusCounts = batchAccess.GetStatusCountsByScanQueue(queueList.Select((sq) => { return sq.ID; }), allProcess.Select((sp) => { return sp.StatusID; }), _session.Workstation.ID);

            // Update the batch counts
            foreach (var item in batchStatusCounts)
            {
                var step = process.Find(x => x.StatusID == item.Key);
                if (step != null)
                {
                    step.BatchCount += item.Value;
                }
                else if (item.Value > 0 && step == null)
                {
                    StatusStep addStep = allProcess.Find(x => x.StatusID == item.Key);
                    addStep.BatchCount += item.Value;
                    process.Add(addStep);
                }
            }
        }

        /// <summary>
        /// Returns every scan queue process through the registered scan-process data access for the
        /// session.
        /// </summary>
        public static ScanQueueProcessList GetScanQueueProcesses(Session session)
        {
            var service = ScanProcessDataAccessRegistry.Instance.GetService();
            var access = service.Create(session);

            return access.GetAllScanQueueProcesses(session);
        }

        /// <summary>
        /// Runs the process step registered for the batch's current status. When the step's status
        /// differs from the batch's, the batch is transitioned first and the step only runs if that
        /// transition succeeds. Statuses with no step do nothing.
        /// </summary>
        public static void ProcessBatch(Session session, BatchScan batch)
        {
            IProcessStep processStep = GetScanStep(batch.Status);
            if (processStep != null)
            {
                var valid = true;
                if (batch.Status != processStep.BatchStatus)
                    valid = ScanProcessTransitioner.TransitionTo(session, batch, processStep);
                if (valid)
                    processStep.Process(session, batch);
            }
        }

        /// <summary>
        /// Moves a batch to the next status its queue's process allows. Batches on a custom process
        /// instead have their document set routed onward, and any exception there is logged and
        /// reported as false. For other batches, the current step's post-processing must return
        /// true before a move is attempted. Returns false for a null batch.
        /// </summary>
        public static bool TryTransitionBatchToNext(Session session, BatchScan batch)
        {
            var success = false;
            if (batch != null)
            {
                if (batch.ScanQueue.CustomScanProcess)
                {
                    try
                    {
                        TransitionCustomDocumentSetToNext(session, batch);
                        return true;
                    }
                    catch (System.Exception ex)
                    {
                        ErrorViewerWriter.Write(ex);
                        return false;
                    }
                }
                IProcessStep currentProcessStep = GetScanStep(batch.Status);

                ScanProcess scanProcess = null;

                var scanBatchAccess = new BatchScanDataAccess(session);
                var manager = new ScanProcessManager(session);

                // The queue's process is taken without display security and with CommitSuccess
                // kept, so the search for the next step is not limited by the user's groups.
                scanProcess = manager.GetScanProcessByQueueNum(batch.ScanQueue.ID, false, true);

                var allQueues = ScanProcessManager.GetScanProcess(session.DataSourceName);
                var status = (long)batch.Status;
                var currentStep = allQueues.FirstOrDefault(properties => properties.StatusID == status);
                if (currentProcessStep != null && currentStep != null)
                {
                    var executePostProcess = currentProcessStep.ExecutePostProcessing(session, batch);
                    if (executePostProcess)
                    {
                        var currentIndex = allQueues.IndexOf(currentStep);
                        // Walks the datasource order from the current status. The inner loop
                        // advances to the next status that the queue's process contains. If that
                        // status is not a TransitionTo step, or the transition fails, the outer
                        // loop goes on from there. For example, with order [A, B, C, D], a batch
                        // at A and a process holding A, C and D, B is skipped and C is tried; if C
                        // fails, D is tried.
                        while (!success && (currentIndex > -1 && currentIndex < (allQueues.Count - 1)))
                        {
                            QueueProperties nextQueue = null;
                            while (nextQueue == null && currentIndex < allQueues.Count - 1)
                            {
                                if (scanProcess.Any(match => match.StatusID == allQueues[currentIndex + 1].StatusID))
                                    nextQueue = allQueues[currentIndex + 1];
                                currentIndex++;
                            }

                            if (nextQueue != null && nextQueue.TransitionTo)
                            {
                                IProcessStep nextStep = GetScanStep((BatchStatus)nextQueue.StatusID);
                                if (nextStep != null)
                                {
                                    success = ScanProcessTransitioner.TransitionTo(session, batch, nextStep);
                                    // Steps marked Automate run their Process on a thread-pool
                                    // thread, so this method returns before that processing
                                    // finishes.
                                    if (success && nextQueue.Automate)
                                    {
                                        ThreadPool.QueueUserWorkItem(state =>
                                        {
                                            nextStep.Process(session, batch);
                                        });
                                    }
                                }

                            }
                        }
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Transitions a batch to a given status if a process step exists for it. For
        /// custom-process batches and a target outside the whitelist, the batch is first set to
        /// CustomStarted and its documents are reconciled into the active process.
        /// </summary>
        public static bool TryTransitionBatchToStatus(Session session, BatchScan batch, BatchStatus status)
        {
            bool success = false;
            IProcessStep nextStep = GetScanStep(status);
            if (nextStep != null)
            {

                if (batch.ScanQueue.CustomScanProcess && !_customBatchStatusWhiteList.Contains(status))
                {
                    if (batch.Status != BatchStatus.CustomStarted)
                    {
                        batch.SetStatus(BatchStatus.CustomStarted, true);
                    }

                    // Documents that already have a batch-document entry are those whose IDs are
                    // missing from the second list. If at least one has an entry, only the rest
                    // are imported into the active process. If none has one, including a batch
                    // with 0 documents where both counts are 0, the batch is closed instead.
                    var identifiers = batch.Documents.Cast<Document>().Select(doc => doc.ID);
                    var batchDocumentAccess = new BatchDocumentDataAccess(session);
                    var docsNotInBatchDocument = batchDocumentAccess.GetDocumentsNotInBatchDocument(batch.ID, identifiers.ToArray());
                    var allDocumentCount = identifiers.Count();
                    var docsNotInBatchDocCount = docsNotInBatchDocument.Count();

                    if (allDocumentCount != docsNotInBatchDocCount)
                    {
                        DocumentRouter.TryImportAndTransitionToActiveScanProcess(session, docsNotInBatchDocument, batch.ScanQueue.ID, ImportSettings.None, true);
                    }
                    else
                    {
                        batch.Close(true);
                    }
                }
                // The transition is attempted even after the batch is closed or its documents
                // imported; success depends only on the transitioner.
                success = ScanProcessTransitioner.TransitionTo(session, batch, nextStep);
            }
            return success;
        }

        /// <summary>
        /// Does the same custom-process handling as TryTransitionBatchToStatus, but runs it even
        /// when no step exists for the target status. It then uses ForceTransitionTo, which is not
        /// given the session.
        /// </summary>
        public static bool ForceBatchToStatus(Session session, BatchScan batch, BatchStatus status)
        {
            bool success = false;
            if (batch.ScanQueue.CustomScanProcess && !_customBatchStatusWhiteList.Contains(status))
            {
                if (batch.Status != BatchStatus.CustomStarted)
                {
                    batch.SetStatus(BatchStatus.CustomStarted, true);
                }

                var identifiers = batch.Documents.Cast<Document>().Select(doc => doc.ID);
                var batchDocumentAccess = new BatchDocumentDataAccess(session);
                var docsNotInBatchDocument = batchDocumentAccess.GetDocumentsNotInBatchDocument(batch.ID, identifiers.ToArray());
                var allDocumentCount = identifiers.Count();
                var docsNotInBatchDocCount = docsNotInBatchDocument.Count();

                if (allDocumentCount != docsNotInBatchDocCount)
                {
                    DocumentRouter.TryImportAndTransitionToActiveScanProcess(session, docsNotInBatchDocument, batch.ScanQueue.ID, ImportSettings.None, true);
                }
                else
                {
                    batch.Close(true);
                }
            }
            IProcessStep nextStep = GetScanStep(status);
            if (nextStep != null)
            {
                success = ScanProcessTransitioner.ForceTransitionTo(batch, nextStep);
            }
            return success;
        }

        /// <summary>
        /// Creates batch-document entries for every document in the batch against the queue's
        /// active process, sets the batch to CustomStarted, and routes the documents on as one
        /// document set. If there is no active process, no entries are created and nothing is
        /// routed.
        /// </summary>
        public static void TransitionCustomDocumentSetToNext(Session session, BatchScan batch)
        {
            var docIDsToReceiveNextStep = new List<long>();
            var documentSetID = 0L;
           
            var activeProcess = ScanQueueProcess.GetActiveFromScanQueueID(session, batch.ScanQueue.ID);
            var docs = batch.Documents;
            var docsToAdd = CreateBatchDocumentFromCoreDocuments(session, activeProcess, docs);

            if (batch.Status != BatchStatus.CustomStarted)
            {
                batch.SetStatus(BatchStatus.CustomStarted, true);
            }

            if (docIDsToReceiveNextStep.Count > 0 && docsToAdd.Count == 0 && documentSetID == 0)
            {
                DocumentRouter.TryImportAndTransitionToActiveScanProcess(session, docIDsToReceiveNextStep, batch.ScanQueue.ID, CustomBatchFlagToImportSettings(batch.CustomBatchFlags), true);
            }
            //Document finished the active process, no further action needed
            else if (docsToAdd.Count > 0)
            {
                // Single requires every created entry to carry the same document-set ID and throws
                // otherwise; only the first distinct step ID is used.
                var docSetID = docsToAdd.Select(d => d.DocumentSetID).Distinct().Single();
                var stepID = docsToAdd.Select(d => d.StatusStepID).Distinct().First();

                //If null step, start step doesn't exist in active process, route to first thing we can
                if (stepID == 0)
                {
                    var allSteps = StatusStepDataAccessRegistry.Instance.GetService().Create(session).GetAllStepsInActiveProcess(activeProcess.ScanQueueID).ToList();
                    var document = allSteps.Find(match => match.Action == BatchDocumentAction.ImportDocuments &&
                                                                 match.Settings != null &&
                                                                 match.Settings.ActionSettings.Contains((long)CustomBatchFlagToImportSettings(batch.CustomBatchFlags)));
                    if(document == null)
                    {
                        document = allSteps.Find(match => match.Action == BatchDocumentAction.ImportDocuments &&
                                                                 match.Settings != null &&
                                                                 match.Settings.ActionSettings.Contains((long)ImportSettings.None));
                    }
                    
                    if (document != null)
                        stepID = document.ID;
                }

                // An existing document set with that ID is reused; otherwise a new set is created
                // on the chosen step for this batch, queue and documents.
                var docSet = BatchDocumentSet.FromID(session, docSetID) ?? BatchDocumentSet.Create(session, stepID, batch.ID, batch.ScanQueue.ID, docsToAdd);

                DocumentRouter.RouteDocumentSet(session, docSet, false, true);
            }
        }

        /// <summary>
        /// Convenience overload that takes documents and uses their IDs.
        /// </summary>
        internal static List<BatchDocument> CreateBatchDocumentFromCoreDocuments(Session session, ScanQueueProcess activeProcess, IEnumerable<Document> documents)
        {
            return CreateBatchDocumentFromCoreDocuments(session, activeProcess, documents.Select(doc => doc.ID));
        }

        /// <summary>
        /// Builds one BatchDocument per ID for the active process and asks data access to insert
        /// those not yet stored. The returned list and the inserted list hold the same objects. A
        /// null process gives an empty list, and nothing is inserted.
        /// </summary>
        internal static List<BatchDocument> CreateBatchDocumentFromCoreDocuments(Session session, ScanQueueProcess activeProcess, IEnumerable<long> documentIDs)
        {
            var batchDocs = new List<BatchDocument>();
            var dataAccess = new BatchDocumentDataAccess(session);
            var entriesToInsert = new List<BatchDocument>();

            if (activeProcess != null)
            {
                foreach (var id in documentIDs)
                {
                    var batchDoc = new BatchDocument(id, activeProcess.ID);
                    entriesToInsert.Add(batchDoc);
                    batchDocs.Add(batchDoc);
                }

                dataAccess.InsertMissingBatchDocuments(entriesToInsert);

            }
            return batchDocs;
        }

        /// <summary>
        /// Adds documents to a document set, deletes batch-document entries by document ID, and
        /// routes the set. A document is only added when it exists, the set has a status step, and
        /// the document belongs to the set's batch.
        /// </summary>
        public static void TransitionCustomDocumentSetToNext(Session session, BatchDocumentSet documentSet, IEnumerable<long> docIDsToAdd, IEnumerable<long> docIDstoRemove)
        {
            foreach (var docID in docIDsToAdd)
            {
                Document doc;
                // Document query security is overridden only for the load, so documents the user
                // cannot query can still be added to the set.
                using (session.Security.OverrideDocumentQuerySecurityChecks())
                {
                    doc = Document.FromID(session, docID);
                }

                if (doc != null)
                {
                    // The new entry uses the set's own process-and-queue link rather than the
                    // queue's active process.
                    if (documentSet?.StatusStep != null && doc.BatchID == documentSet.BatchID)
                    {
                        documentSet.AddDocument(session, new BatchDocument(doc.ID, documentSet.StatusStep.ScanProcessXScanQueueID));
                    }
                }
            }

            foreach (var docID in docIDstoRemove)
            {
                BatchDocument.DeleteByID(session, docID);
            }

            DocumentRouter.RouteDocumentSet(session, documentSet, false, true);
        }

        /// <summary>
        /// Reconciles a batch without a document set, so only missing documents are imported and no
        /// entries are deleted.
        /// </summary>
        public static void ReconcileLostAndDeletedDocuments(Session session, long scanProcessID, long batchID)
        {
            ReconcileLostAndDeletedDocuments(session, scanProcessID, batchID, null);
        }

        /// <summary>
        /// Uses the set's batch, loading it by the set's batch ID with batch query security
        /// overridden when the set holds none. Returns without action when the set or the batch is
        /// null.
        /// </summary>
        public static void ReconcileLostAndDeletedDocuments(Session session, long scanProcessID, BatchDocumentSet currentDocSet)
        {
            if (currentDocSet == null)
                return;

            var currentBatch = currentDocSet.Batch;
            if (currentBatch == null)
            {
                using (session.Security.OverrideBatchQuerySecurityChecks())
                {
                    currentBatch = BatchScan.FromID(session, currentDocSet.BatchID);
                }
            }

            if (currentBatch == null)
                return;

            ReconcileLostAndDeletedDocuments(session, scanProcessID, currentBatch, currentDocSet);
        }

        /// <summary>
        /// Loads the set by ID and reconciles it; the batch comes from the set, and the batchID
        /// argument is not used.
        /// </summary>
        public static void ReconcileLostAndDeletedDocuments(Session session, long scanProcessID, long batchID, long batchDocumentSetID)
        {
            BatchDocumentSet currentDocSet = BatchDocumentSet.FromID(session, batchDocumentSetID);
            ReconcileLostAndDeletedDocuments(session, scanProcessID, currentDocSet);
        }

        /// <summary>
        /// Loads the batch by ID with batch query security overridden and then applies the same
        /// reconciliation as the BatchScan overload. Any exception is logged and swallowed, so
        /// callers never see a failure.
        /// </summary>
        public static void ReconcileLostAndDeletedDocuments(Session session, long scanProcessID, long batchID, BatchDocumentSet currentDocSet)
        {
            try
            {
                var process = ScanProcessDataAccessRegistry.Instance.GetService().Create(session).GetScanProcessByID(scanProcessID);

                if (process != null)
                {

                    var missingDocumentIDs = new List<long>();

                    BatchScan currentBatch;
                    using (session.Security.OverrideBatchQuerySecurityChecks())
                    {
                        currentBatch = BatchScan.FromID(session, batchID);
                    }

                    if (currentBatch != null)
                    {
                        var batchDocList = currentBatch.Documents.ToList<Document>();

                        foreach (var doc in batchDocList)
                        {
                            // A document counts as missing when it has no batch-document entry,
                            // the batch is not processing, and its type group is not the system
                            // group. While the batch is processing, no document is treated as
                            // missing.
                            if (BatchDocument.FromID(session, doc.ID) == null && !currentBatch.IsProcessing() && doc.DocumentTypeGroupID != SYSTEMDOCUMENTTYPEGROUP)
                            {
                                missingDocumentIDs.Add(doc.ID);
                            }
                        }

                        if (currentDocSet != null)
                        {
                            var batchDocSetList = currentDocSet.GetDocuments(session);
                            foreach (var batchDoc in batchDocSetList)
                            {
                                // An entry is deleted only if its document has left the batch, the
                                // set is tied to this batch, and the entry belongs to this
                                // process.
                                if (!batchDocList.Any(d => d.ID == batchDoc.DocumentID) && batchDocSetList.AssociatedBatchID == currentBatch.ID && batchDoc.ScanProcessID == process.ID)
                                {
                                    BatchDocument.DeleteByID(session, batchDoc.DocumentID);
                                }
                            }
                        }



                        if (missingDocumentIDs.Count > 0)
                        {
                            List<BatchDocumentSet> documentSets;
                            // Missing documents are imported with ImportSettings.None, and every
                            // document set produced is routed with both flags false.
                            DocumentRouter.TryImportToScanProcess(session, missingDocumentIDs, process, ImportSettings.None, out documentSets);

                            if (documentSets != null)
                            {
                                foreach (var docSet in documentSets)
                                {
                                    DocumentRouter.RouteDocumentSet(session, docSet, false, false);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// Core reconciliation for a loaded batch. It imports the batch's documents that lack
        /// entries into the given process and routes the sets created, and it deletes entries in
        /// the current set whose documents are gone from the batch. Nothing happens when the
        /// process or the batch is not found. Exceptions are logged and swallowed.
        /// </summary>
        public static void ReconcileLostAndDeletedDocuments(Session session, long scanProcessID, BatchScan currentBatch, BatchDocumentSet currentDocSet)
        {
            try
            {
                var process = ScanProcessDataAccessRegistry.Instance.GetService().Create(session).GetScanProcessByID(scanProcessID);

                if (process != null)
                {

                    var missingDocumentIDs = new List<long>();

                    if (currentBatch != null)
                    {
                        var batchDocList = currentBatch.Documents.ToList<Document>();

                        foreach (var doc in batchDocList)
                        {
                            if (BatchDocument.FromID(session, doc.ID) == null && !currentBatch.IsProcessing() && doc.DocumentTypeGroupID != SYSTEMDOCUMENTTYPEGROUP)
                            {
                                missingDocumentIDs.Add(doc.ID);
                            }
                        }

                        if (currentDocSet != null)
                        {
                            var batchDocSetList = currentDocSet.GetDocuments(session);
                            foreach (var batchDoc in batchDocSetList)
                            {
                                if (!batchDocList.Any(d => d.ID == batchDoc.DocumentID) && batchDocSetList.AssociatedBatchID == currentBatch.ID && batchDoc.ScanProcessID == process.ID)
                                {
                                    BatchDocument.DeleteByID(session, batchDoc.DocumentID);
                                }
                            }
                        }

                        if (missingDocumentIDs.Count > 0)
                        {
                            List<BatchDocumentSet> documentSets;
                            DocumentRouter.TryImportToScanProcess(session, missingDocumentIDs, process, ImportSettings.None, out documentSets);

                            if (documentSets != null)
                            {
                                foreach (var docSet in documentSets)
                                {
                                    DocumentRouter.RouteDocumentSet(session, docSet, false, false);
                                }
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                ErrorViewerWriter.Write(ex);
            }
        }

        /// <summary>
        /// Lazily yields only the document sets whose step either has an action other than the
        /// three checked here, or is configured to return to the thick client. Each step is loaded
        /// once per enumeration and its result remembered by ID. Enumerating again repeats the
        /// lookups.
        /// </summary>
        public static IEnumerable<BatchDocumentSet> RemoveStepsNotConfiguredForThickClient(Session session, IEnumerable<BatchDocumentSet> documentSets)
        {
            Dictionary<long, bool> stepsWithReturnStatus = new Dictionary<long, bool>();

            foreach (var docSet in documentSets)
            {
                if (stepsWithReturnStatus.ContainsKey(docSet.StatusStepID))
                {
                    if (stepsWithReturnStatus[docSet.StatusStepID])
                        yield return docSet;

                    continue;
                }

                var step = BatchDocumentStep.FromID(session, docSet.StatusStepID, true);

                // The step is recorded as rejected first and only flipped to accepted below, so
                // later sets on a rejected step are skipped without another load.
                stepsWithReturnStatus.Add(step.ID, false);

                // Each clause passes unless the step has that action and lacks the matching return
                // setting. For example, an ExportDocuments step without the ThickClient setting
                // fails, so its sets are not returned.
                if ((step.Action != BatchDocumentAction.ImportSystemDocuments || step.Settings.ActionSettings.Contains((long)FinalActionResult.ReturnToTC)) &&
                    (step.Action != BatchDocumentAction.ConvertToPDF || step.Settings.ActionSettings.Contains((long)ConvertToPdfSettings.ReturnToTC)) &&
                    (step.Action != BatchDocumentAction.ExportDocuments || step.Settings.ActionSettings.Contains((long)ExportSettings.ThickClient)))
                {
                    stepsWithReturnStatus[step.ID] = true;
                    yield return docSet;
                }
            }
        }

        /// <summary>
        /// Uses reflection over the assembly that declares IProcessStep and creates a new instance
        /// of each concrete implementing type every time it is enumerated. Each such type therefore
        /// needs a public parameterless constructor, since Activator.CreateInstance throws
        /// otherwise.
        /// </summary>
        public static IEnumerable<IProcessStep> EnumerateAllSteps()
        {
            var baseType = typeof(IProcessStep);
            var enumerable = baseType.Assembly.GetTypes();

            foreach (var type in enumerable)
            {
                if (!type.IsAbstract && baseType.IsAssignableFrom(type))
                {
                    yield return (IProcessStep)Activator.CreateInstance(type);
                }
            }
        }

        /// <summary>
        /// Gets the process step associated with the current batch status
        /// </summary>
        /// <param name="status">Current batch status</param>
        /// <returns>Next step in the chain or null if it can't find it</returns>
        public static IProcessStep GetScanStep(BatchStatus status)
        {
            // Returns the first step, in the assembly's type order, whose BatchStatus matches.
            // Instances are created until one matches, and null is returned when none does.
            return EnumerateAllSteps().FirstOrDefault(match => match.BatchStatus == status);
        }

        /// <summary>
        /// Skip the current step not putting it in error but not performing its action.
        /// </summary>
        /// <param name="session">Current Session</param>
        /// <param name="batch">Current Batch</param>
        public static bool SkipCurrentStep(Session session, BatchScan batch)
        {
            if (batch.ScanQueue.CustomScanProcess)
            {
                try
                {
                    TransitionCustomDocumentSetToNext(session, batch);
                    return true;
                }
                catch (System.Exception ex)
                {
                    ErrorViewerWriter.Write(ex);
                    return false;
                }
            }

            var manager = new ScanProcessManager(session);
            // Uses the process without display security and with CommitSuccess kept, the same view
            // TryTransitionBatchToNext uses.
            var process = manager.GetScanProcessByQueueNum(batch.ScanQueue.ID, false, true);

            var found = false;
            var skipped = false;
            var success = false;
            var inviewing = batch.Status == BatchStatus.ReIndexStart || batch.Status == BatchStatus.ReIndexComplete;
            foreach (var step in process)
            {
                if (step.StatusID == (long)batch.Status)
                {
                    found = true;
                    // Example: for the process [IndexStart with InProgressFollows, X, Y] and a
                    // batch at IndexStart, X is passed over and Y is attempted.
                    skipped = step.InProgressFollows;
                    continue;
                }
                if (found)
                {
                    if (skipped)
                    {
                        skipped = false;
                        continue;
                    }
                    if (!step.TransitionTo)
                    {
                        continue;
                    }
                    var nextStep = GetScanStep((BatchStatus)step.StatusID);
                    if (ScanProcessTransitioner.TransitionTo(session, batch, nextStep))
                    {
                        success = true;

                        break;
                    }
                }
            }

            // After a successful move out of a reindex status, the batch's documents are set back
            // to Normal.
            if (success && inviewing)
                batch.BatchUpdateDocumentStatus(DocumentStatus.Normal);

            return success;
        }

        /// <summary>
        /// Returns the datasource's ordered queue properties from CoreUtility's cache under
        /// UnityScanProcessForUser, calling loadDatasource only on a miss.
        /// </summary>
        public static QueuePropertiesList GetScanProcess(string datasourceName)
        {
            return CoreUtility.GetDatasourceCollection(datasourceName, ScanProcessManager._datasourceLoader, CacheKey.UnityScanProcessForUser);
        }

        /// <summary>
        /// Determines if the currently selected is before indexing
        /// </summary>
        public static bool IsStatusPriorToIndexing(Session session, long statusID)
        {
            bool statusIsPriorToIndexing = false;

            var processes = ScanProcessDataAccessRegistry.Instance.GetService().Create(session).GetOrderedStatusIDList().ToList();
            var indexingStatusIndex = processes.IndexOf(statusID);
            // A status is prior to indexing when its position is at or before IndexStart, so
            // IndexStart itself counts. A status missing from the list has position -1 and is
            // therefore reported as prior. For example, for the list [5, 2, 9] with IndexStart 2,
            // status 5 gives 0 <= 1 and returns true.
            if (indexingStatusIndex <= processes.IndexOf((long)BatchStatus.IndexStart))
            {
                statusIsPriorToIndexing = true;
            }
            return statusIsPriorToIndexing;
        }

        public static long SaveCustomScanProcess(Session session, ScanQueueProcess scanQueueProcess)
        {
            IScanProcessDataAccess scanProcessAccess = ScanProcessDataAccessRegistry.Instance.GetService().Create(session);

            // The db will insert these as strings if we don't go through the effort to explicitly set it here
            int ordinalPosition = 1;
            // Positions are numbered from 1 in list order; a process of three steps gets 1, 2 and
            // 3.
            for (int i = 0; i < scanQueueProcess.ProcessDetails.Process.Count; i++)
            {
                scanQueueProcess.ProcessDetails.Process[i].OrdinalPosition = ordinalPosition;
                ordinalPosition++;
            }

            return scanProcessAccess.SaveCustomScanProcess(scanQueueProcess);

        }

        /// <summary>
        /// Saves the process through its own Save method with the session.
        /// </summary>
        public static void UpdateCustomScanProcess(Session session, ScanQueueProcess scanQueueProcess)
        {
            var scanProcessAccess = ScanProcessDataAccessRegistry.Instance.GetService().Create(session);
            scanQueueProcess.Save(session);
        }

        /// <summary>
        /// Removes a custom process by name through the registered scan-process data access.
        /// </summary>
        public static void RemoveCustomScanProcess(Session session, string processName)
        {
            IScanProcessDataAccess scanProcessAccess = ScanProcessDataAccessRegistry.Instance.GetService().Create(session);
            scanProcessAccess.RemoveCustomScanProcess(processName);
        }

        /// <summary>
        /// Deletes a custom process by its process-and-queue link ID and returns what the data
        /// access reports.
        /// </summary>
        public static bool DeleteCustomScanProcess(Session session, long scanProcessXScanQueueID)
        {
            var access = ScanProcessDataAccessRegistry.Instance.GetService().Create(session);
            return access.DeleteCustomScanProcess(scanProcessXScanQueueID);
        }

        /// <summary>
        /// Returns the data layer's two count dictionaries for the queues' IDs, unchanged.
        /// </summary>
        public static Tuple<Dictionary<long, long>, Dictionary<long, long>> GetStatusCounts(Session session, ScanQueueList queueList)
        {
            BatchDataAccess dataAccess = new BatchDataAccess(session);
            return dataAccess.GetBatchCountByStatusAndScanQueueList(queueList.Select(q => q.ID));
        }

        /// <summary>
        /// Returns batch counts keyed by queue for queues using custom processes, as the batch-scan
        /// data access computes them.
        /// </summary>
        public Dictionary<long, long> GetBatchCountsForCustomScanQueues(ScanQueueList queueList)
        {
            var access = new BatchScanDataAccess(_session);
            return access.GetCustomBatchCountByScanQueueNum(queueList.Select(q => q.ID).ToReadOnlyCollection());
        }

        /// <summary>
        /// Counts batches per legacy queue over the statuses of the session's default process on
        /// this workstation. An empty list gives an empty dictionary without building the process
        /// or querying.
        /// </summary>
        public Dictionary<long, long> GetBatchCountsForLegacyScanQueues(ScanQueueList queueList)
        {
            if (queueList.Count > 0)
            {
                ScanProcess allProcess = GetDefaultScanProcess(this._session);

                BatchDataAccess batchAccess = new BatchDataAccess(_session);

                var batchStatusCounts = batchAccess.GetBatchCountsByLegacyScanQueue(queueList.Select((sq) => { return sq.ID; }), allProcess.Select((sp) => { return sp.StatusID; }), _session.Workstation.ID);

                return batchStatusCounts;
            }
            return new Dictionary<long, long>();
        }

        /// <summary>
        /// Activates a process for a queue through the registered scan-process data access and
        /// returns its result.
        /// </summary>
        public static bool ActivateScanProcess(Session session, long scanProcessXScanQueueNum, long scanQueueID)
        {
            var access = ScanProcessDataAccessRegistry.Instance.GetService().Create(session);
            return access.ActivateScanProcess(scanProcessXScanQueueNum, scanQueueID);
        }

        /// <summary>
        /// Compares each step's category, as a number, with the given ID, and returns the
        /// BatchStatus values of the matches. Every call creates all process steps again through
        /// EnumerateAllSteps.
        /// </summary>
        public static List<long> GetStatusCategoryStatusIDList(long categoryID)
        {
            var eobStatusIDs = EnumerateAllSteps()
                .Where(step => (Int64)step.StatusCategory == categoryID)
                .Select(catStep => (long)catStep.BatchStatus)
                .ToList();

            return eobStatusIDs;
        }

        /// <summary>
        /// Loads the scan queue processes once and discards the result; after the first call, later
        /// calls with any session do nothing.
        /// </summary>
        public static void ReconcileProcesses(Session session)
        {
            if (!_reconciled)
            {
                GetScanQueueProcesses(session);
                _reconciled = true;
            }
        }

        /// <summary>
        /// Converts the CustomBatchFlag to an ImportSettings
        /// </summary>
        public static ImportSettings CustomBatchFlagToImportSettings(CustomBatchFlags custombatchFlags)
        {
            // The whole flag value is matched, so any value other than the seven listed cases maps
            // to ImportSettings.None.
            switch (custombatchFlags)
            {
                case CustomBatchFlags.TransmissionWarningError:
                    {
                        return ImportSettings.Transmission;
                    }
                case CustomBatchFlags.EntityExtractionWarningError:
                    {
                        return ImportSettings.Indexing;
                    }
                case CustomBatchFlags.DocumentExportWarningError:
                    {
                        return ImportSettings.DocumentExport;
                    }
                case CustomBatchFlags.ApplicationProcessingWarningError:
                    {
                        return ImportSettings.ApplicationProcessing;
                    }
                case CustomBatchFlags.WarningsExistInDocumentPages:
                    {
                        return ImportSettings.ErroneousPages;
                    }
                case CustomBatchFlags.AuthorWarningError:
                    {
                        return ImportSettings.AuthorImport;
                    }
                case CustomBatchFlags.RoutingImport:
                    {
                        return ImportSettings.RoutingImport;
                    }
                default:
                    return ImportSettings.None;
            }
        }

        /// <summary>
        /// Returns the user's allowed steps in the queue's active process that import documents, as
        /// a read-only list.
        /// </summary>
        public static ReadOnlyCollection<BatchDocumentStep> GetImportStepByType(Session session, long sqID)
        {
            var data = StatusStepDataAccessRegistry.Instance.GetService().Create(session);
            var steps = data.GetAllowedStepsInActiveProcessByUser(sqID, session.User.ID);
            var fullStepList = steps.Where(step => step.Action == BatchDocumentAction.ImportDocuments).ToList();
            return new ReadOnlyCollection<BatchDocumentStep>(fullStepList);
        }

        /// <summary>
        /// Lazily filters the process's steps, leaving out commit, import and None actions; the
        /// data-access query runs when this method is called, while the filter runs on enumeration.
        /// </summary>
        public static IEnumerable<BatchDocumentStep> GetTargetSteps(Session session, long scanProcessID)
        {
            var data = StatusStepDataAccessRegistry.Instance.GetService().Create(session);

            return data.GetStepsByScanProcessID(scanProcessID).Where(s =>
                s.Action != BatchDocumentAction.CommitDocuments &&
                s.Action != BatchDocumentAction.ImportDocuments &&
                s.Action != BatchDocumentAction.None);
        }

        /// <summary>
        /// Returns the process-to-queue ID pairs from the registered scan-process data access.
        /// </summary>
        public static Dictionary<long, long> GetProcessIDsAndQueueIDs(Session session)
        {
            var access = ScanProcessDataAccessRegistry.Instance.GetService().Create(session);
            return access.GetScanProessIDsAndQueueIDs();
        }

        /// <summary>
        /// Returns the scan process ID for each of the given batch IDs, as the batch-scan data
        /// access finds them.
        /// </summary>
        public static Dictionary<long, long> GetBatchIDsWithScanProcessIDs(Session session, IEnumerable<long> batchIDs)
        {
            var access = new BatchScanDataAccess(session);
            return access.GetScanProcessIDsByBatchIDs(batchIDs);
        }

        public static Dictionary<long, ScanProcessInfo> GetStepNamesAndProcessIDByBatchID(Session session, IEnumerable<long> batchIDs)
        {
            var access = new BatchScanDataAccess(session);
            return access.GetStepNamesAndProcessIdByBatchIDs(batchIDs);
        }

        /// <summary>
        /// Returns the IDs of queues whose processes contain import steps for the session's user.
        /// </summary>
        public List<long> GetScanQueueIDsForImportStepsByUser()
        {
            var statusStepDA = StatusStepDataAccessRegistry.Instance.GetService().Create(this._session);
            return statusStepDA.GetScanQueueIDsContainingImportStepsByUser();
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Cache-miss loader for GetScanProcess; it reads the datasource's queue properties through
        /// the registered scan-process data access.
        /// </summary>
        static QueuePropertiesList loadDatasource(string datasourceName)
        {
            var service = ScanProcessDataAccessRegistry.Instance.GetService();
            var access = service.Create(datasourceName);
            return access.GetScanProcess();
        }

        /// <summary>
        /// Creates a set of statuses that should not be included in a given process for the logged in user due
        /// to usergroup security.
        /// </summary>
        /// <returns></returns>
        private static HashSet<BatchStatus> GetExcludedStatusList(Session session)
        {
            var excludedStatusSet = new HashSet<BatchStatus>();
            var userGroupNumeration = GetUserGroupNums(session);
            var scanQueueDataAccess = ScanQueueDataAccessRegistry.Instance.GetService().Create(session);

            // Do not remove unrestricted usergroup queues, thanks to short track users!
            var groupsWithNoSQs = scanQueueDataAccess.GetUserGroupsWithNoScanQueue(session.User.ID);
            if (groupsWithNoSQs.Count > 0)
                userGroupNumeration.RemoveAll(match => groupsWithNoSQs.Contains(match));

            // 1. Removes all rows where 'Excluded = 1' from the excludes entity for those usergroups AND
            // 2. Removes all queues that are 'Included = 0' (statues not in the excludes table come implicitly included for that row) and 'Overridden = 0'
            var excludeList = scanQueueDataAccess.GetAllQueueForUserGroups(userGroupNumeration);

            // Removes all rows where 'Included = 1' from the excludes entity for those usergroups
            foreach (var statusIncludeRow in scanQueueDataAccess.GetIncludedStatusQueues(ScanUsergroupExclude.StatusIncludeExclude.IncludedOverridden, userGroupNumeration))
                excludeList.RemoveByQueueStatus(statusIncludeRow.BatchStatus);

            // Hide the status queues if ALL usergroups apply contain a 'True' in the corresponding status queue row
            foreach (BatchStatus statusQueue in excludeList.GetDistinctStatusQueueIDs())
            {
                var invalidAll = false;
                // Only statuses that still have rows after the include overrides are checked, so a
                // status with no rows is never hidden.
                var statusList = excludeList.GetStatusQueueEntries(statusQueue);
                // If at least one row contain an 'Excluded' override, always remove the status from section
                if (statusList.Where(s => s.StatusExclusion == ScanUsergroupExclude.StatusIncludeExclude.ExcludedOverridden).Any())
                    invalidAll = true;

                if (invalidAll || statusList.Count == userGroupNumeration.Count)
                    excludedStatusSet.Add(statusQueue);
            }
            return excludedStatusSet;
        }

        private static List<long> GetUserGroupNums(Session session)
        {
            var userGroupNumeration = new List<long>();

            foreach (var userGroup in session.User.GetUserGroups())
                userGroupNumeration.Add(userGroup.ID);

            return userGroupNumeration;
        }

        /// <summary>
        /// Inserts the collective 'commit incomplete' count at the first location in the array that isn't 'commit fail'.
        /// Once it inserts the count into the array it removes commit queue, commit incomplete, and commit fail.
        /// Having this will display commit incompletes on data capture in the correct place and ignore commit fails.
        /// </summary>
        /// <param name="process"></param>
        private static void evaluateIncompleteCommit(ref ScanProcess process, QueuePropertiesList allQueues)
        {
            Dictionary<BatchStatus, int> commitPositions = new Dictionary<BatchStatus, int>();
            int insertLocation = -1;

            QueueProperties commitQueue;
            Int64 commitQueueStatusID;

            long batchCount = 0;

            for (int i = 0; i < process.Count; i++)
            {
                var statusID = process[i].StatusID;
                if (statusID == (long)BatchStatus.CommitStart)
                {
                    commitPositions.Add(BatchStatus.CommitStart, i);
                    batchCount += process[i].BatchCount;
                }
                if (statusID == (long)BatchStatus.CommitFail)
                {
                    commitPositions.Add(BatchStatus.CommitFail, i);
                    batchCount += process[i].BatchCount;
                }
                if (statusID == (long)BatchStatus.CommitPartial)
                {
                    commitPositions.Add(BatchStatus.CommitPartial, i);
                    batchCount += process[i].BatchCount;
                }
                if (statusID == (long)BatchStatus.Invalidation)
                {
                    commitPositions.Add(BatchStatus.Invalidation, i);
                    batchCount += process[i].BatchCount;
                }
            }
            //If there are no commit statuses dont do anything.
            if (commitPositions.Count == 0)
            {
                return;
            }

            //Removes the current display statuses and saves the highest position so it can be
            //inserted later.
            for (int i = commitPositions.Count - 1; i >= 0; i--)
            {
                if (insertLocation == -1 || commitPositions.ElementAt(i).Value < insertLocation)
                    insertLocation = commitPositions.ElementAt(i).Value;
                process.RemoveAt(commitPositions.ElementAt(i).Value);
            }


            //This looks for the CommitQueue QueueProps in the datasource
            commitQueue = null;
            commitQueueStatusID = (long)BatchStatus.CommitStart;

            int count = allQueues.Count;
            for (int i = 0; i < count; i++)
            {
                if (allQueues[i].StatusID == commitQueueStatusID)
                {
                    commitQueue = allQueues[i];
                    break;
                }
            }

            if (commitQueue != null)
            {
                StatusStep newCommitStatus = new StatusStep(commitQueue);
                newCommitStatus.BatchCount = batchCount;
                // A merged step with no batches is kept in place but hidden.
                if (newCommitStatus.BatchCount == 0)
                {
                    newCommitStatus.Visible = false;
                }
                // The new step goes where the first commit status stood, so the combined count
                // shows at that position in the step order.
                process.Insert(insertLocation, newCommitStatus);
            }
        }

        #endregion

        #region AllQueuesSubClass
        /// <summary>
        /// Holds the queue-properties list read from the cache when the manager is constructed, so
        /// the list is fixed for the manager's lifetime.
        /// </summary>
        private class AllQueuesSubClass
        {
            private QueuePropertiesList _allQueues;

            #region Properties

            public QueuePropertiesList AllQueues
            {
                get { return this._allQueues; }
                private set { this._allQueues = value; }
            }

            #endregion Properties

            #region Constructors

            public AllQueuesSubClass(QueuePropertiesList queues)
            {
                this._allQueues = queues;
            }

            #endregion Constructors
        }
        #endregion
    }

}
