/*
 * Describes a scheduler system task with no settings of its own: it is offered to every session,
 * keeps and reports no configuration, and when run gets a status step data access from
 * StatusStepDataAccessRegistry for the session passed to Execute and calls RemoveOrphanedSteps on
 * it. The scheduler gets the runnable part from FindSchedulableTask, which returns a new private
 * Schedulable on each call, and the display name comes from a localized string resource.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Scanning.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Localization;
using Session = Meldanix.Core.Session;
using Element = Meldanix.Types.Element;

namespace Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks
{
    /// <summary>
    /// Scheduler system task that removes orphaned status steps.
    /// </summary>
    public class RemoveOrphanedStatusStepsTaskMeta : ISchedulerTaskMeta
    {
        public RemoveOrphanedStatusStepsTaskMeta()
        {
        }

        public bool IsAvailableToUser(Session session)
        {
            return true;
        }

        /// <summary>
        /// The session and taskId are ignored; a new instance is built on every call, so nothing is
        /// shared between runs.
        /// </summary>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new Schedulable(session);
        }

        /// <summary>
        /// This task has no configuration, so both lookups return null and the set, delete,
        /// cache-reset and report methods do nothing.
        /// </summary>
        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, long taskId)
        {
            return null;
        }

        public ISchedulerTaskConfiguration GetTaskConfiguration(Session session, Element element)
        {
            //Nothing Visible
            return null;
        }

        public void SetTaskConfiguration(Session session, long taskId, ISchedulerTaskConfiguration configuration)
        {
            //Not needed
        }

        public void DeleteTaskConfiguration(Session session, long taskId)
        {
            //Not needed
        }

        public void OnCacheReset(string dataSourceName)
        {
            //Not needed
        }

        public string GetLocalizedTaskTypeName()
        {
            return Strings.GetString("STR_SC_REMOVE_ORPHANED_STATUS_STEPS");
        }

        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            //No Information
        }

        /// <summary>
        /// No label is supplied for a processed count; Execute returns 0 on every run.
        /// </summary>
        public string ProcessedCountLabel => null;

        private class Schedulable : ISchedulable
        {
            private readonly CancellationTokenSource _cts = new CancellationTokenSource();

            public Schedulable(Session session)
            {
                //Not needed
            }

            /// <summary>
            /// Remains false whether or not OnCancel has been called.
            /// </summary>
            public bool WasCancelled => false;

            public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
            {
                // The data access is created from the session passed to Execute on each run,
                // through the same registry that SchedulerTimer.Execute uses.
                StatusStepDataAccessRegistry.Instance.GetService().Create(session).RemoveOrphanedSteps();
                return 0;
            }

            public void OnCancel()
            {
                _cts.Cancel();
            }
        }
    }
}
