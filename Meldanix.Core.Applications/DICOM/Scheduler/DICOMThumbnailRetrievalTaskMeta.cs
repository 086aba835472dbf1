using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.Applications.DICOM.Scheduler
{
    /// <summary>
    /// Allows the creation of DICOMThumbnailRetrievalTask and configuration.
    /// </summary>
    /// <seealso cref="Meldanix.Core.Scheduler.Interfaces.ISchedulerTaskMeta" />
    public class DICOMThumbnailRetrievalTaskMeta : ISchedulerTaskMeta
    {
        /// <summary>
        /// Returns the name of the task as localized.
        /// </summary>
        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_RC_DICOM_THUMBNAIL_RETRIEVAL_TASKPROVIDER_NAME");
        }

        /// <summary>
        /// Gets a value indicating whether the tasktype is available for the license.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <returns></returns>
        public bool IsAvailableToUser(Session session)
        {
            // Matches the license check Execute enforces, so the task is only offered where it can
            // run.
            return LicenseManager.GetLicenseManager(session.DataSourceName).IsProductLicensed(ProductType.LifeCycle);
        }

        /// <summary>
        /// Finds the schedulable task.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            // A fresh instance per lookup keeps cancel state and the chosen archive from leaking
            // between runs; taskId is not used because the task is global.
            return new DICOMThumbnailRetrievalTask();
        }

        /// <summary>
        /// Gets the task configuration.  DICOM Thumbnail Retrieval is a global task, so config will always be null
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="element">The element.</param>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            // Returning null tells callers there are no per-task settings to edit or save for this
            // task type.
            return null;
        }

        /// <summary>
        /// Gets the task configuration.  DICOM Thumbnail Retrieval is a global task, so config will always be null
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            // Same as the element overload: one global queue, so there is no stored configuration
            // per task ID.
            return null;
        }

        /// <summary>
        /// Sets the task configuration.  DICOM Thumbnail Retrieval is a global task, so does nothing.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="configuration">The configuration.</param>
        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            // Intentionally empty; any configuration passed in is discarded because there is
            // nothing to persist.
            return;
        }

        /// <summary>
        /// Deletes the task configuration.  DICOM Thumbnail Retrieval is a global task, so does nothing.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        public void DeleteTaskConfiguration(Session session, long taskId)
        {
            // Nothing is stored for this task, so deleting its configuration has no work to do.
            return;
        }

        /// <summary>
        /// Inform that the cache was reset. <c>DICOM Thumbnail Retrieval</c> does not cache anything.
        /// </summary>
        /// <param name="dataSourceName">Data source name.</param>
        public void OnCacheReset(string dataSourceName)
        {
        }

        /// <summary>
        /// Writes the task configuration to a report.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="report">The report.</param>
        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
        }

        /// <summary>
        /// Returns the localized name of an option that indicates how many items have been processed.
        /// </summary>
        /// <returns></returns>
        public string ProcessedCountLabel => Strings.GetString("STR_RC_DICOM_THUMBNAIL_RETRIEVAL_TASKPROVIDER_COUNT");
    }
}
