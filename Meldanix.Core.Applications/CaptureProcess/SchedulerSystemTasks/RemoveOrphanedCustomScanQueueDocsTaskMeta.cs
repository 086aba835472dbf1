/*
 * Describes a scheduler system task with no settings of its own: it is offered to every session,
 * keeps and reports no configuration, and when run creates a BatchDocumentDataAccess for the
 * session passed to Execute and calls RemoveOrphanedCustomScanQueueDocuments on it. The scheduler
 * gets the runnable part from FindSchedulableTask, which returns a new private Schedulable on each
 * call, and the display name comes from a localized string resource.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Data;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Localization;
using Session = Meldanix.Core.Session;
using Element = Meldanix.Types.Element;

namespace Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks
{
    /// <summary>
    /// Scheduler system task that removes orphaned custom scan queue documents.
    /// </summary>
    public class RemoveOrphanedCustomScanQueueDocsTaskMeta : ISchedulerTaskMeta
    {
        public RemoveOrphanedCustomScanQueueDocsTaskMeta()
        {
        }

        public bool IsAvailableToUser(Session session)
        {
            return true;
        }

        /// <summary>
        /// The session and taskId are ignored; each call creates a new instance, so no state passes
        /// between runs.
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
            return Strings.GetString("STR_SC_REMOVE_ORPHANED_CUSTOMSQ_DOCS");
        }

        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            //No Information
        }

        /// <summary>
        /// No label is given for a processed count; Execute returns 0 on every run.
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
                // The data access is built from the session passed to Execute on each run; the
                // session given to the constructor is not kept.
                new BatchDocumentDataAccess(session).RemoveOrphanedCustomScanQueueDocuments();

                return 0;
            }

            public void OnCancel()
            {
                _cts.Cancel();
            }
        }
    }
}
