/*
 * Describes the orphaned-documents task to the scheduler: its localized names, who may use it, how
 * its stored configuration is created and removed, and which schedulable object runs it. The
 * stored configuration is a set of attachment jobs keyed by task ID. SetTaskConfiguration inserts
 * one Create and one Delete job when the task has none. DeleteTaskConfiguration removes each job's
 * items and then the jobs themselves. FindSchedulableTask builds a new
 * OrphanedDocumentsProcessorSchedulable on every call.
 */
using System.Collections.Generic;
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
using System;
using System.Linq;

using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.MedicalRecords;
using Meldanix.Core.License;
using Meldanix.Core.MedicalRecords.Scheduler.DocumentAttachment.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Localization;
using Meldanix.Types;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.MedicalRecords.Scheduler.OrphanedDocumentsProcessor
{
    class OrphanedDocumentsProcessorTaskMeta : ISchedulerTaskMeta
    {
        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_RC_ORPHANEDDOCUMENTSPROCESSOR_TASKPROVIDER_NAME");
        }

        public string ProcessedCountLabel => Strings.GetString("STR_RC_DOCUMENTS_PROCESSED");

        public void DeleteTaskConfiguration(Session session, long taskID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));

            BulkAttachmentJobDataAccess dataAccess = new BulkAttachmentJobDataAccess(session.DataSourceName);
            BulkAttachmentJobItemDataAccess itemDataAccess = new BulkAttachmentJobItemDataAccess(session.DataSourceName);
            // Job items are deleted while the task's job list can still be read to find their job
            // IDs; deleting the jobs first would leave nothing to enumerate.
            foreach (var item in dataAccess.GetDocumentAttachmentJobList(taskID))
            {
                itemDataAccess.DeleteScheduledJobItems(item.ID);
            }

            dataAccess.DeleteScheduledJobs(taskID);
        }

        public void SetTaskConfiguration(Session session, long taskID, ISchedulerTaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));


            var dataAccess = new BulkAttachmentJobDataAccess(session.DataSourceName);
            // Any existing job list, whatever its size, is left untouched, so saving the
            // configuration again never adds a second Create/Delete pair; the passed configuration
            // is only null-checked.
            if (dataAccess.GetDocumentAttachmentJobList(taskID).Count() == 0)
            {
                // this task does not have Create and Delete jobs, create them
                var jobs = new DocumentAttachmentJobList();
                jobs.Add(new DocumentAttachmentJob(taskID,
                            0,
                            DocumentAttachmentJobType.Create));
                jobs.Add(new DocumentAttachmentJob(taskID,
                            0,
                            DocumentAttachmentJobType.Delete));
                dataAccess.InsertNewJobs(jobs);
            }
        }

        public ISchedulable FindSchedulableTask(Session session, long taskID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, "taskId");
            return new OrphanedDocumentsProcessorSchedulable(taskID);
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(element, nameof(element));
            return new OrphanedDocumentsProcessorTaskConfiguration(element);
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskID)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            // Returns a fresh configuration carrying only the task ID; nothing is read from
            // storage.
            return new OrphanedDocumentsProcessorTaskConfiguration() { TaskID = taskID };
        }

        public bool IsAvailableToUser(Session session)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));

            LicenseManager licenseManager = LicenseManager.GetLicenseManager(session.DataSourceName);

            // Either of two products must be licensed and the user must also hold the HIM
            // processor admin right; failing either check falls through to false.
            if (licenseManager.IsProductLicensed(ProductType.Perspective_Health) ||
                licenseManager.IsProductLicensed(ProductType.Perspective_Deployer))
            {
                if (User.AccessPermissions(session, ConfigurationRight.Healthcare_HIM_Processor_Admin))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The class holds no cached state, so a cache reset needs no work.
        /// </summary>
        public void OnCacheReset(string dataSourceName)
        {
        }

        /// <summary>
        /// Only validates its arguments; no configuration entries are added to the report.
        /// </summary>
        public void WriteTaskConfigurationToReport(Session session, long taskID, ReportItemGroup report)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskID, nameof(taskID));
            Guard.VerifyArgumentNotNull(report, nameof(report));
        }
    }
}
