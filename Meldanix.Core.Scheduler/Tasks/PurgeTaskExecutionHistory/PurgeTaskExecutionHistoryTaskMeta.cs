using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;

using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.SchedulerTasks;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.Core.Scheduler.Tasks.PurgeTaskExecutionHistory
{
    /// <summary>
    /// Represents the meta object for the purge task execution history task.
    /// </summary>
    [ExcludeFromCodeCoverage]
    public class PurgeTaskExecutionHistoryTaskMeta : ISchedulerTaskMeta
    {
        /// <summary>
        /// Checks if the user can access this task type in the Client interface.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <returns>True if the user can see this task type in the client, false otherwise.</returns>
        public bool IsAvailableToUser(Session session)
        {
            //We will check for the same permission as exists in the client for the button to be available 
            //which as of 14.2 is PURGE_AUDIT.
            return PermissionsManager.CanPurgeAuditLog(session);
        }

        /// <summary>
        /// Finds the actual schedulable task itself.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        /// <returns>The schedulable task.</returns>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            // The configuration is loaded once here, and the Schedulable keeps that copy for its
            // run.
            var purgeExecHistTaskDataAccess = new PurgeTaskExecutionHistoryTaskDataAccess(new DatabaseContext(session.DataSourceName));
            var taskConfiguration = purgeExecHistTaskDataAccess.GetTaskConfiguration(taskId);
            return new Schedulable(session, taskConfiguration);
        }

        /// <summary>
        /// Gets the task configuration, if any, for the given task.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        /// <returns>The task configuration for the existing task, or null if there is none.</returns>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            var purgeExecHistTaskDataAccess = new PurgeTaskExecutionHistoryTaskDataAccess(new DatabaseContext(session.DataSourceName));
            return purgeExecHistTaskDataAccess.GetTaskConfiguration(taskId);
        }

        /// <summary>
        /// Gets the task configuration for the given untyped Element.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="element">The untyped element.</param>
        /// <returns>The task configuration object for the given Element.</returns>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return new PurgeExecutionHistoryTaskConfiguration(element);
        }

        /// <summary>
        /// Updates the task configuration for the given task.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        /// <param name="configuration">The new configuration settings.</param>
        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            var purgeExecHistTaskDataAccess = new PurgeTaskExecutionHistoryTaskDataAccess(new DatabaseContext(session.DataSourceName));
            // The cast throws InvalidCastException if a configuration of any other type is passed.
            purgeExecHistTaskDataAccess.SetTaskConfiguration(taskId, (PurgeExecutionHistoryTaskConfiguration)configuration);
        }

        /// <summary>
        /// Deletes the task configuration for the given task.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        public void DeleteTaskConfiguration(Session session, long taskId)
        {
            var purgeExecHistTaskDataAccess = new PurgeTaskExecutionHistoryTaskDataAccess(new DatabaseContext(session.DataSourceName));
            purgeExecHistTaskDataAccess.DeleteTaskConfiguration(taskId);
        }

        /// <summary>
        /// When a cache item is reset, this method is called in the SchedulerManager to handle any cache resets that have occurred on the
        /// specified data source.
        /// </summary>
        /// <remark>Implementors of this method should clear any cache items they maintain to keep them in-sync with other instances of OnBase.</remark>
        /// <param name="dataSourceName">The name of the data source.</param>
        public void OnCacheReset(string dataSourceName)
        {
        }

        /// <summary>
        /// Returns the localized display name for this task type.
        /// </summary>
        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_RC_PURGE_EXEC_HISTORY_TASK");
        }

        /// <summary>
        /// Writes the task configuration to report.
        /// </summary>
        /// <param name="session">The Session performing the check.</param>
        /// <param name="taskId">The ID for the existing task</param>
        /// <param name="report">The report.</param>
        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            // If no configuration is stored for the task, reading its properties below throws.
            var taskConfig = (PurgeExecutionHistoryTaskConfiguration)GetTaskConfiguration(session, taskId);

            var unity = new AdminAPI(session);
            var taskGroup = unity.GetTaskGroup(taskConfig.TaskGroupID);
            // Stays empty when the purge type matches none of the cases, so the report shows a
            // blank value.
            var purgeTypeLabel = string.Empty;

            switch (taskConfig.PurgeType)
            {
                case PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.LastMonth:
                    purgeTypeLabel = Strings.GetString("STR_RC_UPTO_LAST_MONTH");
                    break;
                case PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.LastThreeMonths:
                    purgeTypeLabel = Strings.GetString("STR_RC_UPTO_THREE_MONTHS");
                    break;
                case PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.LastYear:
                    purgeTypeLabel = Strings.GetString("STR_RC_UPTO_LAST_YEAR");
                    break;
                case PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.All:
                    purgeTypeLabel = Strings.GetString("STR_RC_PURGE_ALL");
                    break;
            }
            // A missing task group is shown as an empty name rather than failing the report.
            report.Items.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_TASKGROUP"), taskGroup != null ? taskGroup.Name : string.Empty));
            report.Items.Add(ReportItemNameValue.Create(Strings.GetString("STR_RC_PURGE"), purgeTypeLabel));
        }

        /// <summary>
        /// The label that will describe the "Processed" column in the Scheduler Queue and History tabs. If null, no additional information will be displayed in the "Processed" column.
        /// </summary>
        public string ProcessedCountLabel
        {
            get { return null; }
        }

        private class Schedulable : ISchedulable
        {
            private readonly PurgeExecutionHistoryTaskConfiguration _configuration;
            private bool _wasCancelled;
            /// <summary>
            /// Passed to PurgeExecutionHistory, so cancellation is observed inside the purge call
            /// itself.
            /// </summary>
            private readonly CancellationTokenSource _cts = new CancellationTokenSource();

            public Schedulable(Session session, PurgeExecutionHistoryTaskConfiguration configuration)
            {
                _configuration = configuration;
            }

            public bool WasCancelled
            {
                get { return _wasCancelled; }
            }

            public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
            {
                var adminAPI = new AdminAPI(session);
                try
                {
                    // purgeAll is set only for All, which leaves endDate at BelviZaEmptyTime.Value.
                    var purgeAll = false;
                    var startDate = DateTime.MinValue;
                    var endDate = Meldanix.BelviZaEmptyTime.Value;
                    // Local time is used here, and the local time zone ID is sent along so the
                    // cut-off is read in the same zone.
                    DateTime now = DateTime.Now;

                    switch (_configuration.PurgeType)
                    {
                        case PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.LastMonth:
                            // Cut-off is the first of the previous month. Example: run on 15 March
                            // gives 1 February.
                            endDate = new DateTime(now.Year, now.Month, 1).AddMonths(-1);
                            break;
                        case PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.LastThreeMonths:
                            // Example: run on 15 March gives 1 December of the previous year;
                            // AddMonths handles the rollback across the year.
                            endDate = new DateTime(now.Year, now.Month, 1).AddMonths(-3);
                            break;
                        case PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.LastYear:
                            // Cut-off is 1 January of last year. Example: run anywhere in 2024
                            // gives 1 January 2023.
                            endDate = new DateTime(now.Year - 1, 1, 1);
                            break;
                        case PurgeExecutionHistoryTaskConfiguration.PurgeTypeEnum.All:
                            purgeAll = true;
                            break;
                    }
                    adminAPI.PurgeExecutionHistory(TimeZoneInfo.Local.Id, _configuration.TaskGroupID, purgeAll,
                        startDate, endDate, _cts.Token);
                }
                catch (OperationCanceledException)
                {
                    _wasCancelled = true;
                }
                // Returns 0 whether the run completed or was cancelled; WasCancelled tells them
                // apart.
                return 0;
            }

            public void OnCancel()
            {
                _cts.Cancel();
            }
        }
    }
}
