using Meldanix;
using Meldanix.Common.Core.Keywords;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging.Audit;
using FenteLor;
#region Using Directives
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Meldanix.Common;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment;
using Meldanix.Core.MedicalRecords.Scheduler.Processing;
using Meldanix.Core.Scheduler;
using Meldanix.Keywords;
using Meldanix.Logging;
using Guard = Meldanix.Common.Guard;
#endregion

namespace Meldanix.Core.MedicalRecords.Scheduler.OrphanedDocumentsProcessor
{
    /// <summary>
    /// Tackles the task of processing orphaned document records.
    /// </summary>
    internal sealed class OrphanedDocumentsProcessor
    {
        // Multithreading section variable
        private IProgress<ExecuteTaskProgressInfo> _progressInfo = null;
        private Int64 _totalDocuments = 0;
        private String _taskDisplayName = String.Empty;
        /// <summary>
        /// Holds the IDs of documents that are queued but not yet finished. The worker-thread
        /// callback removes entries from it, so changes happen under _idLocker.
        /// </summary>
        private readonly ISet<Int64> _processingIDs = new HashSet<Int64>();
        private Object _idLocker = new Object();

        /// <summary>
        /// Thresholds for queueing documents: more documents are retrieved only while the number being processed is below the minimum queue threshold.
        /// </summary>
        private readonly Int64 MINIMUM_QUEUE_THRESHOLD = 200;
        /// <summary>
        /// The first batch per job is small; after a query has run, later batches use the maximum.
        /// </summary>
        private readonly Int64 MINIMUM_DOCS_TO_RETRIEVE = 100;
        private readonly Int64 MAXIMUM_DOCS_TO_RETRIEVE = 1000;
        private readonly Int32 PROCESS_SLEEP_TIME = 100;

        /// <summary>
        /// Initializes a new instance of the <see cref="OrphanedDocumentsProcessor"/> class.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskID">The task ID.</param>
        public OrphanedDocumentsProcessor(Session session, Int64 taskID, IProgress<ExecuteTaskProgressInfo> progress)
        {
            Guard.VerifyArgumentNotNull(session, "session");

            this.Session = session;
            this.TaskID = taskID;

            this._progressInfo = progress;

            this.Service = new SessionService(this.Session.DataSourceName);
        }

        #region Instance Properties

        /// <summary>
        /// Gets the session.
        /// </summary>
        /// <value>
        /// The session.
        /// </value>
        private Session Session
        {
            get;
        }

        /// <summary>
        /// Gets the session service.
        /// </summary>
        /// <value>
        /// The session service.
        /// </value>
        private SessionService Service
        {
            get;
        }

        private Int64 TaskID
        {
            get;
        }

        /// <summary>
        /// Gets or sets the MPI keyword type.
        /// </summary>
        /// <value>
        /// The MPI keyword type.
        /// </value>
        private KeywordType MPIKeywordType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the chart keyword type.
        /// </summary>
        /// <value>
        /// The chart keyword type.
        /// </value>
        private KeywordType ChartKeywordType
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the medical document types.
        /// </summary>
        /// <value>
        /// The medical document types.
        /// </value>
        private DocumentTypeList MedicalDocumentTypes
        {
            get;
            set;
        }
        #endregion

        #region Static Methods

        /// <summary>
        /// Handles the actual doc processing.
        /// </summary>
        /// <param name="taskID">The task ID.</param>
        public static Int64 Process(Session session, Int64 taskID, IProgress<ExecuteTaskProgressInfo> progress, ICancelStatus taskCancel, ProcessingQueueManager docMgr)
        {
            // Create an instance of the patient attachment job
            OrphanedDocumentsProcessor processor = new OrphanedDocumentsProcessor(session, taskID, progress);
            return processor.process(taskCancel, docMgr);
        }

        /// <summary>
        /// Main portion of the processor.
        /// </summary>
        /// <param name="taskCancel">The task cancel.</param>
        /// <returns></returns>
        private Int64 process(ICancelStatus taskCancel, ProcessingQueueManager docMgr)
        {
            Guard.VerifyArgumentNotNull(docMgr, nameof(docMgr));

            _totalDocuments = 0;
            try
            {
                this._taskDisplayName = String.Format("Task {0}", TaskID);
                SchedulerTask task = SchedulerTask.FromID(Session.DataSourceName, TaskID);
                if (task != null)
                {
                    this._taskDisplayName = String.Format("{0}({1})", task.Name, task.ID);
                }

                // Without mapped MPI and chart keyword types, or without any medical document
                // types, no job can be queried, so the task ends with 0 documents.
                if (!LoadMappedKeywordTypes() || !LoadMedicalDocumentTypes())
                {
                    return 0;
                }

                Boolean loopExit = false;
                while (!taskCancel.WasCancelled && !loopExit)
                {
                    OrphanedDocumentsJob job = OrphanedDocumentsJob.GetNextJobToProcess(this.Session.DataSourceName);
                    if (job == null)
                    {
                        loopExit = true;
                    }
                    else
                    {
                        // Determine the type of job
                        if (job.JobType == OrphanedDocumentsJobType.Patient || job.JobType == OrphanedDocumentsJobType.Chart)
                        {
                            using (Session.Security.OverrideDocumentQuerySecurityChecks())
                            {
                                // Document query security checks are bypassed only for the
                                // duration of this job.
                                this.processJob(job, docMgr, taskCancel);
                            }
                        }

                        // On cancellation the job is kept so that a later run can process it
                        // again.
                        if (!taskCancel.WasCancelled)
                        {
                            job.Delete();
                        }
                    }
                }

                this.UpdateProgressInformation(@"Waiting for jobs...");

            }
            catch (Exception ex)
            {
                ErrorViewerWriter.Write(ex, null, Microsoft.Extensions.Logging.LogLevel.Error);
            }

            return _totalDocuments;
        }

        #endregion

        #region Private Methods
        /// <summary>
        /// Loads the mapped keyword types.
        /// </summary>
        /// <returns>
        /// True if success.  False otherwise.
        /// </returns>
        private Boolean LoadMappedKeywordTypes()
        {
            MPIKeywordType = LoadMappedKeywordType(ChartMetaDataType.MasterPatientIndex);
            ChartKeywordType = LoadMappedKeywordType(ChartMetaDataType.Chart);

            return MPIKeywordType != null && ChartKeywordType != null;
        }

        /// <summary>
        /// Loads the mapped keyword type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// The keyword type.
        /// </returns>
        private KeywordType LoadMappedKeywordType(Meldanix.Common.Core.Healthcare.ChartMetaDataType type)
        {
            ChartMetaData data = ChartMetaData.GetChartMetaData(Session.DataSourceName)[type];
            if (data != null && data.IsMappedToKeywordType)
            {
                return KeywordType.GetKeywordTypes(Session.DataSourceName).Find(data.KeywordTypeID);
            }

            return null;
        }

        /// <summary>
        /// Loads the medical document types.
        /// </summary>
        /// <returns> 
        /// True if successful, false otherwise.
        /// </returns>
        private Boolean LoadMedicalDocumentTypes()
        {
            MedicalDocumentTypes = MedicalRecordsDocumentType.GetPatientDocumentTypes(Session);

            Int64 mpiQueryID = MedicalSystemSettings.GetMedicalSystemSettings(Session.DataSourceName).MasterPatientIndexCustomQueryID;
            // A custom query ID of 0 or less means none is configured.
            if (mpiQueryID > 0)
            {
                CustomQuery query = CustomQuery.GetCustomQueries(Session.DataSourceName).Find(mpiQueryID);
                if (query != null)
                {
                    MedicalDocumentTypes.AddRange(query.GetDocumentTypes());
                }
            }

            return MedicalDocumentTypes.Any();
        }

        /// <summary>
        /// Gets the documents to attach for the specified job.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <returns>
        /// The document results.
        /// </returns>
        private DocumentResults GetDocumentsToAttach(OrphanedDocumentsJob job)
        {
            DocumentQuery query = new DocumentQuery(Session);
            query.ConsumeQuery = false;
            query.IgnoreSecurityKeywords = true;
            query.AllowSort = false;
            query.ReturnItemNumOnly = false;

            // Determine the type of job
            if (job.JobType == OrphanedDocumentsJobType.Patient)
            {
                // Setup the medical document types
                if (!AddIdentifierKeyword(job, query, MPIKeywordType))
                {
                    return new DocumentResults();
                }

                IEnumerable<DocumentType> medicalDocumentTypes = MedicalDocumentTypes.Where(dt => dt.KeywordTypes.Any<Meldanix.Common.Core.Keywords.KeywordType>(kt => kt.ID == MPIKeywordType.ID));
                foreach (DocumentType type in medicalDocumentTypes)
                {
                    query.AddDocumentType(type);
                }
            }
            else if (job.JobType == OrphanedDocumentsJobType.Chart)
            {
                // Setup the medical document types
                if (!AddIdentifierKeyword(job, query, ChartKeywordType))
                {
                    return new DocumentResults();
                }

                IEnumerable<DocumentType> medicalDocumentTypes = MedicalDocumentTypes.Where(dt => dt.KeywordTypes.Any<Meldanix.Common.Core.Keywords.KeywordType>(kt => kt.ID == ChartKeywordType.ID));
                foreach (DocumentType type in medicalDocumentTypes)
                {
                    query.AddDocumentType(type);
                }
            }
            else
            {
                return new DocumentResults();
            }

            // Execute the query
            return query.Execute() ?? new DocumentResults();
        }

        /// <summary>
        /// Adds the identifier keyword to the query.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="docQuery">The document query.</param>
        /// <param name="keywordType">Type of the chart keyword.</param>
        /// <returns>
        /// True if successful.  False otherwise.
        /// </returns>
        private Boolean AddIdentifierKeyword(OrphanedDocumentsJob job, DocumentQuery docQuery, KeywordType keywordType)
        {
            // Determine the type of keyword
            if (keywordType.IsNumericKind())
            {
                switch (keywordType.DataType)
                {
                    case KeywordDataType.Numeric:
                        // A non-numeric ID number adds no keyword, so the job yields no
                        // documents.
                        return Decimal.TryParse(job.IDNumber, out Decimal decimalID) && docQuery.AddKeyword<Decimal>(keywordType.ID, decimalID);
                    case KeywordDataType.Integer:
                        return Int64.TryParse(job.IDNumber, out Int64 integerID) && docQuery.AddKeyword<Int64>(keywordType.ID, integerID);
                    default:
                        return false;
                }
            }

            return docQuery.AddKeyword<String>(keywordType.ID, job.IDNumber);
        }

        /// <summary>
        /// Processes the job.
        /// </summary>
        /// <param name="job">The job.</param>
        /// <param name="taskCancel">The task cancel.</param>
        private void processJob(OrphanedDocumentsJob job, ProcessingQueueManager docMgr, ICancelStatus taskCancel)
        {
            // This captures the running total at the job's start, so the progress shows a count
            // for this job only.
            Int64 docsProcessed = _totalDocuments;

            // Setup Display updates
            this.UpdateProgressInformation(job, 0);
            DocumentResults results = this.GetDocumentsToAttach(job);

            // Setup enumeration exit
            Boolean loopExit = false;
            Boolean resultsDone = false;

            // Set the initial amount for retrieved documents
            Int64 minDocsToRetrieve = MINIMUM_DOCS_TO_RETRIEVE;
            while (!taskCancel.WasCancelled && !loopExit)
            {
                // Enumerate over each document in the query
                if (!resultsDone && _processingIDs.Count < MINIMUM_QUEUE_THRESHOLD)
                {
                    DocumentList docs = results.MoveNext(minDocsToRetrieve);
                    if (!docs.Any())
                    {
                        resultsDone = true;
                    }
                    else
                    {
                        var docIDs = docs.Convert(id => id.ID);
                        // Documents that were attached before are queued with a mode that only
                        // attaches offline documents not yet imported.
                        var attachedDocIDs = new HashSet<Int64>(OrphanedDocumentsJob.GetPreviouslyAttachedDocumentIDs(Session.DataSourceName, docIDs));

                        lock (_idLocker)
                        {
                            // The IDs are added before the tasks are queued, so a fast callback
                            // cannot remove an ID before it was added.
                            this._processingIDs.AddRange(docIDs);
                        }


                        ISession trustedSession = this.Service.GetSession(Session.ID);

                        IEnumerable<BulkDocumentAttachmentTask> attachmentTasks = docs.Convert(d => new BulkDocumentAttachmentTask(d, attachedDocIDs.Contains(d.ID) ? DocumentAttachmentJobAttachmentMode.AttachOfflineNotYetImportedDocuments : DocumentAttachmentJobAttachmentMode.AttachAllUnattachedDocuments, new MedicalIdentifiers.PatientRecordProvider(trustedSession as Session), false, false));
                        docMgr.AddItems(attachmentTasks, PriorityLevel.Normal, ItemFinishedProcessingCallbackDelegate);

                        // increase the minimum docs since we ran a query
                        minDocsToRetrieve = MAXIMUM_DOCS_TO_RETRIEVE;
                    }
                }
                else if (resultsDone && this._processingIDs.Count == 0)
                {
                    loopExit = true;
                }
                else
                {
                    Thread.Sleep(this.PROCESS_SLEEP_TIME);
                }

                // Update progress information
                this.UpdateProgressInformation(job, _totalDocuments - docsProcessed);
            }
        }

        /// <summary>
        /// This runs on a queue worker thread, once for each task, whether it succeeded or threw.
        /// </summary>
        private void ItemFinishedProcessingCallbackDelegate(BulkDocumentAttachmentTask task)
        {
            Guard.VerifyArgumentNotNull(task, "task");
            lock (_idLocker)
            {
                _processingIDs.Remove(task.Document.ID);
                _totalDocuments += 1;
            }
        }

        private void UpdateProgressInformation(OrphanedDocumentsJob job, Int64 docsProcessed)
        {
            if (job.JobType == OrphanedDocumentsJobType.Patient)
            {
                UpdateProgressInformation($"Processing Patient '{job.IDNumber}'. {docsProcessed} documents processed.");
            }
            else
            {
                UpdateProgressInformation($"Processing Chart '{job.IDNumber}'. {docsProcessed} documents processed.");
            }
        }

        private void UpdateProgressInformation(String status)
        {
            if (this._progressInfo != null)
            {
                _progressInfo.Report(new SchedulerProgressInfo(status));
            }
        }

        #endregion
    }
}
