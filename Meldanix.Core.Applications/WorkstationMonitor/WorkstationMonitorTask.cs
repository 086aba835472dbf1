/*
 * Defines a scheduled task that asks the monitor data access for the session's data source to
 * clear old entries. A task meta hands the scheduler a fresh instance of that task for any task
 * ID. The task keeps no stored configuration: the meta's configuration getters return null, and
 * its set, delete and report methods do nothing. A run reports 1 processed item when
 * ClearOldEntries returns true and 0 otherwise.
 */
using System;

using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Localization;
using Meldanix.Logging;
using Meldanix.Types;

namespace Meldanix.Core.Applications.WorkstationMonitor
{
    /// <summary>
    /// Represents a scheduled task that purges old monitor entries from the database.
    /// </summary>
    public class WorkstationMonitorTask : ISchedulable
    {
        /// <inheritdoc />
        public bool WasCancelled
        {
            get
            {
                // Returns false even after OnCancel has been called, so the scheduler never sees
                // this task as cancelled.
                return false;
            }
        }

        /// <inheritdoc />
        public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
        {
            var retVal = 0L;
            var dataAccess = MonitorDataAccessRegistry.Instance.GetService().Create(session.DataSourceName);
            // ClearOldEntries yields only a success flag, so the processed count is 1 or 0 rather
            // than a number of removed rows.
            if (dataAccess.ClearOldEntries())
            {
                retVal = 1;
            }
            return retVal;
        }

        /// <inheritdoc />
        public void OnCancel()
        {
            // Cancellation is only logged; Execute does not check for it.
            TraceLogWriter.Write("User requested cancellation of database delete operation.");
        }
    }

    /// <summary>
    /// Provides the scheduling module with the ability to create instances of this schedulable task.
    /// </summary>
    internal class WorkstationMonitorTaskMeta : ISchedulerTaskMeta
    {
        /// <inheritdoc />
        public string ProcessedCountLabel
        {
            get
            {
                // The empty label means the processed count is shown without a unit for this task
                // type.
                return string.Empty;
            }
        }

        /// <inheritdoc />
        public void DeleteTaskConfiguration(Session session, long taskId)
        {
        }

        /// <inheritdoc />
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            // taskId is ignored; every lookup gets a new task that holds no per-task state.
            return new WorkstationMonitorTask();
        }

        /// <inheritdoc />
        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_ST_PURGEWKSTMONITOR_TASKPROVIDER_NAME");
        }

        /// <inheritdoc />
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            return null;
        }

        /// <inheritdoc />
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            return null;
        }

        /// <inheritdoc />
        public bool IsAvailableToUser(Session session)
        {
            // Any non-null session may schedule this task; no license is checked.
            return session != null;
        }

        /// <inheritdoc />
        public void OnCacheReset(string dataSourceName)
        {
        }

        /// <inheritdoc />
        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
        }

        /// <inheritdoc />
        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
        }
    }
}
