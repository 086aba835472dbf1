/*
 * Manages the scheduler configuration of bulk document attachment tasks, which is stored as a set
 * of attachment jobs per task rather than as one record. Saving a configuration rewrites the
 * existing jobs whose settings differ. It then inserts new jobs: either one DIP-format job, or a
 * load job and an attach job for each document type. Reading rebuilds the configuration from those
 * jobs and takes the shared settings from the first job. The report writer reads that
 * configuration back and merges each document ID load job's timing into the attachment job that
 * follows it.
 */
using Meldanix;
using Meldanix.Common.Core.Healthcare;
using Meldanix.Core.Healthcare;
using Meldanix.Core.MedicalRecords.Data;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using Meldanix.Data.StaticQuery;
using Meldanix.Logging;
using Meldanix.Logging.Audit;
using FenteLor;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.MedicalRecords.DocumentAttachment;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Types;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment
{
    /// <summary>
    /// Holds no fields, so every method works only from the session and task ID it is given and
    /// reads or writes the job tables directly.
    /// </summary>
    internal class BulkDocumentAttachmentTaskMeta : ISchedulerTaskMeta
    {
        public string GetLocalizedTaskTypeName()
        {
            return Localization.Strings.GetString("STR_RC_DOCUMENTATTACHMENT_TASKPROVIDER_NAME");
        }

        public string ProcessedCountLabel => Localization.Strings.GetString("STR_RC_DOCUMENTS_PROCESSED");

        /// <summary>
        /// Job items are deleted job by job before the jobs themselves, because the items are found
        /// through job IDs that can only be listed while the jobs still exist.
        /// </summary>
        public void DeleteTaskConfiguration(
          Session session,
          long taskID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            BulkAttachmentJobDataAccess jobDataAccess = new BulkAttachmentJobDataAccess(session.DataSourceName);
            BulkAttachmentJobItemDataAccess itemDataAccess = new BulkAttachmentJobItemDataAccess(session.DataSourceName);
            foreach (IDocumentAttachmentJob documentAttachmentJob in jobDataAccess.GetDocumentAttachmentJobList(taskID))
                itemDataAccess.DeleteScheduledJobItems(documentAttachmentJob.ID);
            jobDataAccess.DeleteScheduledJobs(taskID);
        }

        /// <summary>
        /// The configuration must be a DocumentAttachmentTaskConfiguration, or the cast below
        /// throws. Existing jobs are updated before new ones are built, so updated and inserted
        /// jobs end up carrying the same settings.
        /// </summary>
        public void SetTaskConfiguration(
          Session session,
          long taskID,
          ISchedulerTaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            Guard.VerifyArgumentNotNull(configuration, "configuration");
            DocumentAttachmentTaskConfiguration config = (DocumentAttachmentTaskConfiguration)configuration;
            IAttachmentDataAccessRoot dataAccess = new AttachmentDataAccessRoot(session);
            IEnumerable<IDocumentAttachmentJob> documentAttachmentJobs = dataAccess.AttachmentJobDataAccess.GetDocumentAttachmentJobList(taskID);
            foreach (IDocumentAttachmentJob job in documentAttachmentJobs)
            {
                // Only jobs whose stored settings differ from the configuration are rewritten;
                // unchanged jobs are left as they are.
                if (MustUpdateJob(job, (IProcessingDocumentTypeTaskConfiguration)config))
                {
                    DocumentAttachmentModel model = new DocumentAttachmentModel(job);
                    this.SetJobProperties(model, config);
                    dataAccess.AttachmentJobDataAccess.UpdateAttachmentSettings(model);
                }
            }
            IEnumerable<IDocumentAttachmentJob> jobsToInsert = Enumerable.Empty<IDocumentAttachmentJob>();
            // A DIP-format task gets its single job only while it has no jobs yet, so saving it
            // again adds nothing. Otherwise, document-type jobs are built when a type list exists
            // and either holds entries or the mode is not DIP. A later DIP-format save with an
            // empty list therefore inserts nothing.
            if (config.AttachmentMode == DocumentAttachmentJobAttachmentMode.DIPFormat && !documentAttachmentJobs.Any<IDocumentAttachmentJob>())
                jobsToInsert = this.CreateJobsForDIPFormat(taskID, config);
            else if (config.DocumentTypes != null && (((ModelListBase<ProcessingDocumentTypeModel>)config.DocumentTypes).Count > 0 || config.AttachmentMode != DocumentAttachmentJobAttachmentMode.DIPFormat))
                jobsToInsert = this.CreateJobsFromDocTypes(taskID, dataAccess, config);
            // Called even when nothing was built, in which case the empty sequence is passed.
            dataAccess.AttachmentJobDataAccess.InsertNewJobs(jobsToInsert);
        }

        /// <summary>
        /// Decides which document types already have pending or running work from the job list
        /// carried in the configuration, not from the database. Returns the new jobs for the caller
        /// to insert, and cancels active jobs whose type was deselected. Example: active jobs for
        /// types 5 and 7, with types 7 and 9 selected, cancels the type 5 job, leaves type 7 alone
        /// and returns a load job and an attach job for type 9.
        /// </summary>
        private IEnumerable<IDocumentAttachmentJob> CreateJobsFromDocTypes(
          long taskID,
          IAttachmentDataAccessRoot dataAccess,
          DocumentAttachmentTaskConfiguration config)
        {
            // Materialized with ToList so that both queries below test against the same snapshot
            // of active jobs.
            IEnumerable<IDocumentAttachmentJob> runningJobs = Enumerable.ToList<DocumentAttachmentTaskJobModel>(Enumerable.Where<DocumentAttachmentTaskJobModel>((IEnumerable<DocumentAttachmentTaskJobModel>)config.DocumentAttachmentJobs, (Func<DocumentAttachmentTaskJobModel, bool>)(job => job.Status == DocumentAttachmentJobStatus.Pending || job.Status == DocumentAttachmentJobStatus.Running)));
            // Active jobs whose document type is no longer in the configuration's type list; they
            // are cancelled below.
            IEnumerable<IDocumentAttachmentJob> source = Enumerable.Where<IDocumentAttachmentJob>(runningJobs, (Func<IDocumentAttachmentJob, bool>)(job => !Enumerable.Any<ProcessingDocumentTypeModel>((IEnumerable<ProcessingDocumentTypeModel>)config.DocumentTypes, (Func<ProcessingDocumentTypeModel, bool>)(dt => ((MedicalDocumentTypeModel)dt).ID == job.DocumentTypeID))));
            ICollection<IDocumentAttachmentJob> collection = (ICollection<IDocumentAttachmentJob>)new Collection<IDocumentAttachmentJob>();
            // Each selected type without an active job gets a document ID load job followed by an
            // attachment job. Both carry the type's ID and the same settings. The report writer
            // carries a load job's values into the attachment job after it.
            foreach (MedicalDocumentTypeModel documentType in Enumerable.Where<ProcessingDocumentTypeModel>((IEnumerable<ProcessingDocumentTypeModel>)config.DocumentTypes, (Func<ProcessingDocumentTypeModel, bool>)(docType => !Enumerable.Any<IDocumentAttachmentJob>(runningJobs, (Func<IDocumentAttachmentJob, bool>)(job => job.DocumentTypeID == ((MedicalDocumentTypeModel)docType).ID)))))
            {
                DocumentAttachmentJob loadJob = new DocumentAttachmentJob(this.CreateJobFromConfig(DocumentAttachmentJobType.DocumentIDLoad, taskID, config));
                loadJob.DocumentTypeID = documentType.ID;
                DocumentAttachmentJob attachJob = new DocumentAttachmentJob(this.CreateJobFromConfig(DocumentAttachmentJobType.DocumentAttachment, taskID, config));
                attachJob.DocumentTypeID = documentType.ID;
                collection.Add((IDocumentAttachmentJob)loadJob);
                collection.Add((IDocumentAttachmentJob)attachJob);
            }
            // Cancellation happens here, before the new jobs are returned, so it precedes the
            // caller's insert.
            Meldanix.EnumerableUtils.SafeForEach<IDocumentAttachmentJob>(source, (Action<IDocumentAttachmentJob>)(cj => dataAccess.AttachmentJobDataAccess.CancelJobIfRunning(cj.ID)));
            return collection;
        }

        /// <summary>
        /// DIP-format tasks use a single job of type DIPFormat instead of a pair per document type.
        /// </summary>
        private IEnumerable<IDocumentAttachmentJob> CreateJobsForDIPFormat(
          long taskID,
          DocumentAttachmentTaskConfiguration config)
        {
            ICollection<IDocumentAttachmentJob> jobsForDipFormat = (ICollection<IDocumentAttachmentJob>)new Collection<IDocumentAttachmentJob>();
            jobsForDipFormat.Add((IDocumentAttachmentJob)this.CreateJobFromConfig(DocumentAttachmentJobType.DIPFormat, taskID, config));
            return jobsForDipFormat;
        }

        /// <summary>
        /// Builds a model for the task, copies the configured settings onto it through
        /// SetJobProperties, and wraps it in a DocumentAttachmentJob that carries the requested job
        /// type.
        /// </summary>
        private IDocumentAttachmentJob CreateJobFromConfig(
          DocumentAttachmentJobType type,
          long taskID,
          DocumentAttachmentTaskConfiguration config)
        {
            DocumentAttachmentModel job = new DocumentAttachmentModel(taskID);
            this.SetJobProperties(job, config);
            return (IDocumentAttachmentJob)new DocumentAttachmentJob((IDocumentAttachmentJob)job)
            {
                JobType = type
            };
        }

        /// <summary>
        /// Copies the seven shared settings from the configuration onto a job. LoadConfigFromJob is
        /// the inverse, so a setting added here must also be added there and to MustUpdateJob to
        /// round-trip.
        /// </summary>
        private void SetJobProperties(
          DocumentAttachmentModel job,
          DocumentAttachmentTaskConfiguration config)
        {
            job.UseInactiveIdentifiers = config.UseInactiveIdentifiers;
            job.RespectFromDateEnabled = config.UseFromDate;
            job.RespectToDateEnabled = config.UseToDate;
            job.PerformAFKSExpansion = config.PerformAFKSExpansion;
            job.FromDate = config.FromDate;
            job.ToDate = config.ToDate;
            job.AttachmentMode = config.AttachmentMode;
        }

        private void LoadConfigFromJob(
          IDocumentAttachmentJob job,
          DocumentAttachmentTaskConfiguration config)
        {
            config.PerformAFKSExpansion = job.PerformAFKSExpansion;
            config.UseInactiveIdentifiers = job.UseInactiveIdentifiers;
            config.UseToDate = job.RespectToDateEnabled;
            config.UseFromDate = job.RespectFromDateEnabled;
            config.FromDate = job.FromDate;
            config.ToDate = job.ToDate;
            config.AttachmentMode = job.AttachmentMode;
        }

        /// <summary>
        /// Returns true when saving would change any stored setting; dates are compared only when
        /// the configuration enables them. Example: with UseFromDate false on both sides, a
        /// different FromDate forces no update. With UseToDate true, a changed ToDate does.
        /// </summary>
        private static bool MustUpdateJob(
          IDocumentAttachmentJob job,
          IProcessingDocumentTypeTaskConfiguration config)
        {
            if (config.PerformAFKSExpansion != job.PerformAFKSExpansion || config.UseInactiveIdentifiers != job.UseInactiveIdentifiers || (config.UseToDate != job.RespectToDateEnabled || config.UseFromDate != job.RespectFromDateEnabled) || config.UseToDate && job.ToDate != config.ToDate || config.UseFromDate && job.FromDate != config.FromDate)
                return true;
            return job.AttachmentMode != config.AttachmentMode;
        }

        /// <summary>
        /// Only validates the arguments; the schedulable is built from the task ID alone, without
        /// reading any jobs.
        /// </summary>
        public ISchedulable FindSchedulableTask(Session session, long taskID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            return (ISchedulable)new BulkDocumentAttachmentSchedulable(taskID);
        }

        /// <summary>
        /// Builds the configuration from the supplied element without reading stored jobs.
        /// </summary>
        public ISchedulerTaskConfiguration GetTaskConfiguration(
          Session session,
          Element element)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(element, nameof(element));
            return (ISchedulerTaskConfiguration)new DocumentAttachmentTaskConfiguration(element);
        }

        /// <summary>
        /// Rebuilds the configuration from the stored jobs. A task with no jobs comes back as a
        /// fresh default configuration, with ExistingConfiguration left unset.
        /// </summary>
        public ISchedulerTaskConfiguration GetTaskConfiguration(
          Session session,
          long taskID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            ProcessingDocumentTypeListModel processingDocTypes = new ProcessingDocumentTypeListModel();
            DocumentAttachmentTaskJobListModel attachmentJobs = new DocumentAttachmentTaskJobListModel();
            BulkAttachmentJobDataAccess jobDataAccess = new BulkAttachmentJobDataAccess(session.DataSourceName);
            IEnumerable<IDocumentAttachmentJob> documentAttachmentJobList = jobDataAccess.GetDocumentAttachmentJobList(taskID);
            DocumentAttachmentTaskConfiguration attachmentTaskConfig = new DocumentAttachmentTaskConfiguration();
            if (!Enumerable.Any<IDocumentAttachmentJob>(documentAttachmentJobList))
                return (ISchedulerTaskConfiguration)attachmentTaskConfig;
            foreach (IDocumentAttachmentJob job in documentAttachmentJobList)
            {
                bool isDIPFormat = job.AttachmentMode == DocumentAttachmentJobAttachmentMode.DIPFormat;
                // The DIP-format job itself is listed with an empty label.
                if (job.JobType == DocumentAttachmentJobType.DIPFormat & isDIPFormat)
                {
                    attachmentJobs.Add(new DocumentAttachmentTaskJobModel(job, string.Empty));
                }
                else if (isDIPFormat)
                {
                    // Other jobs of a DIP-format task appear only once completed, labelled with
                    // the localized batch text followed by DocumentTypeID.
                    if (job.Status == DocumentAttachmentJobStatus.Completed)
                    {
                        string batchLabel = Localization.Strings.GetString("STR_RC_DOCUMENTSFORBATCHNUMBER") + job.DocumentTypeID.ToString();
                        attachmentJobs.Add(new DocumentAttachmentTaskJobModel(job, batchLabel));
                    }
                }
                else
                {
                    // Non-DIP jobs are named after their document type, which is looked up once
                    // per job.
                    DocumentType docType = DocumentType.FromID(session, job.DocumentTypeID);
                    if (job.Status == DocumentAttachmentJobStatus.Pending || job.Status == DocumentAttachmentJobStatus.Running)
                    {
                        // A type is added to the still-processing list at most once, even when
                        // both its load job and attach job are active. Its status is stored there
                        // as a number.
                        if (!Enumerable.Any<ProcessingDocumentTypeModel>((IEnumerable<ProcessingDocumentTypeModel>)processingDocTypes, (Func<ProcessingDocumentTypeModel, bool>)(dt => ((MedicalDocumentTypeModel)dt).ID == job.DocumentTypeID)))
                            processingDocTypes.Add(new ProcessingDocumentTypeModel(docType.ID, docType.Name, docType.DocumentTypeGroupID, (long)job.Status));
                    }
                    // Every non-DIP job is listed, whatever its status.
                    attachmentJobs.Add(new DocumentAttachmentTaskJobModel(job, docType.Name));
                }
            }
            attachmentTaskConfig.ExistingConfiguration = true;
            attachmentTaskConfig.DocumentTypes = processingDocTypes;
            attachmentTaskConfig.DocumentAttachmentJobs = attachmentJobs;
            // The shared settings come from the first job, relying on SetTaskConfiguration having
            // written the same settings to every job of the task. The list cannot be empty here
            // because of the earlier check.
            IDocumentAttachmentJob firstJob = Enumerable.FirstOrDefault<IDocumentAttachmentJob>(documentAttachmentJobList);
            this.LoadConfigFromJob(firstJob, attachmentTaskConfig);
            return (ISchedulerTaskConfiguration)attachmentTaskConfig;
        }

        public bool IsAvailableToUser(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Meldanix.Core.License.LicenseManager licenseManager = Meldanix.Core.License.LicenseManager.GetLicenseManager(session.DataSourceName);
            // Requires a licence for either medical records product and also the MedicalRecords
            // configuration right; without a licence the permission is never checked.
            return licenseManager.IsProductLicensed(ProductType.MedicalRecordsManagement) || licenseManager.IsProductLicensed(ProductType.MedicalRecordsUnity) ? User.AccessPermissions(session, ConfigurationRight.MedicalRecords) : false;
        }

        public void OnCacheReset(string dataSourceName)
        {
        }

        /// <summary>
        /// Writes one section per reported attachment job, reading jobs through
        /// GetTaskConfiguration in their stored order. A document ID load job's start time, status
        /// and elapsed time are held and merged into the next attachment job's section.
        /// </summary>
        public void WriteTaskConfigurationToReport(
          Session session,
          long taskID,
          ReportItemGroup report)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            Guard.VerifyArgumentNotNull(report, nameof(report));
            // These start at the empty-time marker, status 0 and zero elapsed time, so nothing is
            // merged until a load job is seen. They are never reset, so a load job's values also
            // apply to later attachment jobs until another load job replaces them.
            DateTime loadStartTime = BelviZaEmptyTime.Value;
            DocumentAttachmentJobStatus attachmentJobStatus = 0;
            long loadElapsedTime = 0;
            foreach (DocumentAttachmentTaskJobModel attachmentJob in (ModelListBase<DocumentAttachmentTaskJobModel>)((DocumentAttachmentTaskConfiguration)this.GetTaskConfiguration(session, taskID)).DocumentAttachmentJobs)
            {
                if (attachmentJob.JobType == DocumentAttachmentJobType.DocumentAttachment)
                {
                    DocumentAttachmentTaskJobModel taskJobModel = new DocumentAttachmentTaskJobModel((IDocumentAttachmentTaskJob)attachmentJob);
                    // The section shows the load job's start time whenever one was recorded.
                    if (!BelviZaEmptyTime.IsBelviZaNull(loadStartTime))
                        taskJobModel.StartTime = loadStartTime;
                    // A running load job reports the pair as running, whatever the attachment
                    // job's own status is.
                    if (attachmentJobStatus == DocumentAttachmentJobStatus.Running)
                        taskJobModel.Status = attachmentJobStatus;
                    // Elapsed times are added together: a 1500 ms load job and a 2500 ms
                    // attachment job show as 00:00:04.000.
                    taskJobModel.ElapsedTime += loadElapsedTime;
                    ReportItemSection reportItemSection;
                    if (attachmentJob.AttachmentMode == DocumentAttachmentJobAttachmentMode.DIPFormat)
                    {
                        if (attachmentJob.Status != DocumentAttachmentJobStatus.Completed)
                            continue;
                        // The title is the localized batch text plus DocumentTypeID, matching the
                        // label built in GetTaskConfiguration.
                        reportItemSection = ReportItemSection.Create(Localization.Strings.GetString("STR_RC_DOCUMENTSFORBATCHNUMBER") + attachmentJob.DocumentTypeID.ToString());
                    }
                    else
                        reportItemSection = ReportItemSection.Create(DocumentType.FromID(session.DataSourceName, taskJobModel.DocumentTypeID).Name);
                    reportItemSection.Add<ReportItemNameValue>(ReportItemNameValue.Create(Localization.Strings.GetString("STR_RC_STATUS"), taskJobModel.Status.LocalizeString()));
                    reportItemSection.Add<ReportItemNameValue>(ReportItemNameValue.Create(Localization.Strings.GetString("STR_RC_DOCUMENTS_PROCESSED"), taskJobModel.ProcessedCount.ToString()));
                    if (BelviZaEmptyTime.IsBelviZaNull(taskJobModel.StartTime))
                        reportItemSection.Add<ReportItemNameValue>(ReportItemNameValue.Create(Localization.Strings.GetString("STR_RC_START_TIME"), string.Empty));
                    else
                        reportItemSection.Add<ReportItemNameValue>(ReportItemNameValue.Create(Localization.Strings.GetString("STR_RC_START_TIME"), DateTimeFormatUtility.ToSafeString(taskJobModel.StartTime)));
                    if (BelviZaEmptyTime.IsBelviZaNull(taskJobModel.EndTime))
                        reportItemSection.Add<ReportItemNameValue>(ReportItemNameValue.Create(Localization.Strings.GetString("STR_RC_END_TIME"), string.Empty));
                    else
                        reportItemSection.Add<ReportItemNameValue>(ReportItemNameValue.Create(Localization.Strings.GetString("STR_RC_END_TIME"), DateTimeFormatUtility.ToSafeString(taskJobModel.EndTime)));
                    // A negative elapsed time is shown as a fixed localized label instead of a
                    // duration.
                    if (taskJobModel.ElapsedTime < 0L)
                    {
                        reportItemSection.Add<ReportItemNameValue>(ReportItemNameValue.Create(Localization.Strings.GetString("STR_RS_ELAPSED_TIME"), Localization.Strings.GetString("STR_RC_MORETHAN24DAYS")));
                    }
                    else
                    {
                        // Hours are total hours and do not wrap at 24: 97,385,250 ms formats as
                        // 27:03:05.250.
                        TimeSpan timeSpan = TimeSpan.FromMilliseconds((double)taskJobModel.ElapsedTime);
                        reportItemSection.Add<ReportItemNameValue>(ReportItemNameValue.Create(Localization.Strings.GetString("STR_RS_ELAPSED_TIME"), string.Format("{0:00}:{1:00}:{2:00}.{3:000}", (long)timeSpan.TotalHours, timeSpan.Minutes, timeSpan.Seconds, timeSpan.Milliseconds)));
                    }
                    report.Add<ReportItemSection>(reportItemSection);
                }
                else if (attachmentJob.JobType == DocumentAttachmentJobType.DocumentIDLoad)
                {
                    // A load job adds no section of its own; its values wait for the next
                    // attachment job.
                    loadStartTime = attachmentJob.StartTime;
                    attachmentJobStatus = attachmentJob.Status;
                    loadElapsedTime = attachmentJob.ElapsedTime;
                }
            }
        }
    }
}
