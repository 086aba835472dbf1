/*
 * Describes a scheduler system task with no settings of its own: it is offered to every session,
 * keeps and reports no configuration, and when run fetches the orphaned batches through
 * BatchScanDataAccess and calls PurgeIfEmpty on each one that still belongs to a scan queue. The
 * scheduler obtains the runnable part from FindSchedulableTask, which returns a new private
 * Schedulable on each call, and the display name is read from a localized string resource.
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
using Meldanix.Logging;
using Session = Meldanix.Core.Session;
using Element = Meldanix.Types.Element;

namespace Meldanix.Core.Applications.CaptureProcess.SchedulerSystemTasks
{
    /// <summary>
    /// Scheduler system task that purges orphaned scan batches.
    /// </summary>
    public class RemoveOrphanedScanBatchesTaskMeta : ISchedulerTaskMeta
    {
        public RemoveOrphanedScanBatchesTaskMeta()
        {
        }

        public bool IsAvailableToUser(Session session)
        {
            return true;
        }

        /// <summary>
        /// The session and taskId are ignored; each call yields a new instance, so runs share no
        /// state.
        /// </summary>
        public ISchedulable FindSchedulableTask(Session session, long taskId)
        {
            return new Schedulable(session);
        }

        /// <summary>
        /// No configuration exists here, so both lookups return null and the set, delete,
        /// cache-reset and report methods are empty.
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
            return Strings.GetString("STR_SC_REMOVE_ORPHANED_SCAN_BATCHES");
        }

        public void WriteTaskConfigurationToReport(Session session, long taskId, ReportItemGroup report)
        {
            //No Information
        }

        /// <summary>
        /// No label is given for a processed count; Execute returns 0 however many batches it
        /// handles.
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
            /// Stays false whether or not OnCancel was called.
            /// </summary>
            public bool WasCancelled => false;

            public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
            {
                // The batch list is read once per run from the session passed to Execute.
                var orphanedBatches = new BatchScanDataAccess(session).GetOrphanedBatches();

                foreach (var orphanedBatch in orphanedBatches)
                {
                    // A batch with no scan queue gets a diagnostics warning and is left alone.
                    // Example: three orphaned batches, one without a queue, give one warning, two
                    // trace lines and two PurgeIfEmpty calls.
                    if (orphanedBatch.ScanQueue == null)
                    {
                        DiagnosticsLogger.WriteWarning($"Batch {orphanedBatch.ID} does not belong to a scan queue.");
                        continue;
                    }

                    TraceLogWriter.Write($"Deleting Scan Batch Orphan: Batch - {orphanedBatch.ID}, Scan Queue: {orphanedBatch.ScanQueue?.ID}");
                    // Every batch that reaches this point is traced first, so the log names each
                    // batch before PurgeIfEmpty is called on it.
                    orphanedBatch.PurgeIfEmpty(false);
                }

                return 0;
            }

            public void OnCancel()
            {
                _cts.Cancel();
            }
        }
    }
}
