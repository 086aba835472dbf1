using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Applications.CaptureProcess.DataAccess;
using Meldanix.Core.Batch;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scanning.Data;
using Meldanix.Core.Scheduler.Exceptions;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Localization;
using FenteLor;
using Meldanix.Types;
using System;
using Guard = Meldanix.Common.Guard;

namespace Meldanix.Core.Applications.CaptureProcess.Scheduler
{
    /// <summary>
    /// Allows the creation of V6 capture process scheduler tasks and configuration.  "SP" stands for "Scheduled Process", an old term.
    /// The SchedulerTimer class, which is instantiated from ISchedulable, is the primary work horse.  The task meta is just helpful.
    /// </summary>
    /// <seealso cref="Meldanix.Core.Scheduler.Interfaces.ISchedulerTaskMeta" />
    public class CaptureProcessSchedulerTaskMeta : ISchedulerTaskMeta
    {
        /// <summary>
        /// Capture process tasks need no extra license, so they are offered to every user.
        /// </summary>
        public bool IsAvailableToUser(Session session)
        {
            return true;
        }

        /// <summary>
        /// Finds the schedulable task.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskId, nameof(taskId));

            // When no stored configuration is found, a default one with only the task ID is used;
            // its TimerID is then whatever the default is, and the timer lookup below fails unless
            // such a timer exists.
            var config = GetTaskConfiguration(session, taskId) as SPSchedulerTaskConfiguration;

            if (config == null)
            {
                config = new SPSchedulerTaskConfiguration();
                config.TaskID = taskId;
            }

            var schedulerTimer = SchedulerTimer.FromID(session.DataSourceName, config.TimerID);

            // A task without a resolvable timer cannot run, so this is raised as a configuration
            // error rather than returning null.
            if (schedulerTimer == null)
                throw new SchedulableTaskConfigurationException(string.Format("Unable to find capture process timer {0} for scheduler task {1}", config.TimerID, taskId));

            // The timer carries the configuration so the scheduler can read the task and timer IDs
            // while it runs.
            schedulerTimer.Configuration = config;
            return schedulerTimer;
        }

        /// <summary>
        /// Gets the task configuration.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskId, nameof(taskId));
            var da = new SchedulerDataAccess(session);
            var sptask = da.GetSPSchedulerTask(taskId);
            // Maps the stored row's task and timer numbers into the configuration object used by
            // the scheduler.
            return new SPSchedulerTaskConfiguration() { TaskID = sptask.schedtasknum, TimerID = sptask.sptimernum };
        }

        /// <summary>
        /// Gets the task configuration from an element.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="element">The element.</param>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentNotNull(element, nameof(element));
            return new SPSchedulerTaskConfiguration(element);
        }

        /// <summary>
        /// Sets the task configuration.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="configuration">The configuration.</param>
        /// <exception cref="ArgumentNullException">configuration</exception>
        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskId, nameof(taskId));
            Guard.VerifyArgumentNotNull(configuration, nameof(configuration));
            var da = new SchedulerDataAccess(session);
            da.SetSPSchedulerTaskConfiguration(taskId, configuration);
        }

        /// <summary>
        /// Deletes the task configuration.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        public void DeleteTaskConfiguration(Session session, long taskId)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskId, nameof(taskId));

            var da = new SchedulerDataAccess(session);
            da.DeleteSPSchedulerTaskConfiguration(taskId);
        }

        /// <summary>
        /// Inform that the cache was reset.  <c>CaptureProcessScheduler</c> does not cache anything.
        /// </summary>
        /// <param name="dataSourceName">Data source name.</param>
        public void OnCacheReset(string dataSourceName)
        {
            // Only checks the argument; there is no cached state to clear.
            Guard.StringIsNotNullOrEmpty(dataSourceName, nameof(dataSourceName));
            //nothing to do
        }

        /// <summary>
        /// Returns the name of the task as a localized.
        /// </summary>
        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_MC_CAPTUREPROCESSDESIGNER");
        }

        /// <summary>
        /// Writes the task configuration to a report.
        /// </summary>
        /// <param name="session">The session.</param>
        /// <param name="taskId">The task identifier.</param>
        /// <param name="report">The report.</param>
        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            Guard.VerifyArgumentNotNull(session, nameof(session));
            Guard.VerifyArgumentGreaterThanZero(taskId, nameof(taskId));
            Guard.VerifyArgumentNotNull(report, nameof(report));

            var da = new SchedulerDataAccess(session);
            var sda = StatusStepDataAccessRegistry.Instance.GetService().Create(session);
            var taskConfig = da.GetSPSchedulerTaskConfiguration(taskId) as SPSchedulerTaskConfiguration;

            ScanQueue scanQueue = null;
            BatchDocumentStep statusStep = null;
            SchedulerTimer timer = null;

            // Each lookup is optional; any missing link leaves that and later report values as
            // empty strings rather than failing the report.
            if (taskConfig != null && taskConfig.TimerID > 0)
            {
                timer = SchedulerTimer.FromID(session.DataSourceName, taskConfig.TimerID);

                // Only a parent type of 3 is followed to a batch document step; timers with any
                // other parent type report only the timer name.
                if (timer != null && timer.ParentID > 0 && timer.ParentType == 3)
                {
                    statusStep = sda.GetBatchDocumentStep(timer.ParentID);
                    if (statusStep != null)
                        scanQueue = sda.GetScanQueueByStatusStepID(statusStep.ID);
                }
            }

            // All three rows are always written, even when empty, so every task's report has the
            // same layout.
            report.Add(ReportItemNameValue.Create("Scan Queue", scanQueue != null ? scanQueue.NameLocalized : string.Empty));
            report.Add(ReportItemNameValue.Create("Status Step", statusStep != null ? statusStep.Name : string.Empty));
            report.Add(ReportItemNameValue.Create("Timer", timer != null ? timer.Name : string.Empty));
        }

        /// <summary>
        /// Returns the localized name of an option that indicates how many items have been processed.
        /// </summary>
        /// <value></value>
        public string ProcessedCountLabel => Strings.GetString("STR_RC_ITEMS_PROCESSED");
    }
}
