/*
 * Describes a scheduler system task that has no settings of its own: it is offered to every
 * session, stores and reports no configuration, and when run calls
 * DocumentRouter.ImportOrphanedCustomDocuments for the session passed to Execute. The scheduler
 * gets the runnable part from FindSchedulableTask, which hands back a fresh private Schedulable on
 * each call, and the task's display name comes from a localized string resource.
 */
using System;
using System.Threading;
using Meldanix.Common;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Core.Batch.Routing;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Data;
using Meldanix.Localization;
using Session = Meldanix.Core.Session;
using Element = Meldanix.Types.Element;

namespace Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks
{
    /// <summary>
    /// Scheduler system task that imports orphaned custom scan queue documents.
    /// </summary>
    public class ImportOrphanedCustomScanQueueDocsTaskMeta : ISchedulerTaskMeta
    {
        public ImportOrphanedCustomScanQueueDocsTaskMeta()
        {
        }

        public bool IsAvailableToUser(Session session)
        {
            return true;
        }

        /// <summary>
        /// Both the session and taskId are ignored; each call builds a new object, so no state is
        /// carried from one run to the next.
        /// </summary>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new Schedulable(session);
        }

        /// <summary>
        /// With no configuration for this task, both lookups return null and the set, delete,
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
            return Strings.GetString("STR_SC_IMPORT_ORPHANED_CUSTOMSQ_DOCS");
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
            /// Reports false whether or not OnCancel has been called.
            /// </summary>
            public bool WasCancelled => false;

            public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
            {
                // Uses the session given to Execute; the one passed to the constructor is not
                // kept.
                DocumentRouter.ImportOrphanedCustomDocuments(session);
                return 0;
            }

            public void OnCancel()
            {
                _cts.Cancel();
            }
        }
    }
}
