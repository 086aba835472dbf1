/*
 * Runs one BIC maintenance purge, chosen by the SchedulerTaskType given to the constructor.
 * Execute picks the matching purge class, brackets the call with trace messages and hands it the
 * session. Any exception is written to the error viewer instead of propagating, so the scheduler
 * sees a normal return. Execute returns _processed, which stays 0 in this type. OnCancel only sets
 * a flag that is read back through WasCancelled.
 */
using System;
using System.Threading;
using System.Xml.Serialization;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Core.Scheduler.Reports;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.SAPIntegration.Common.Data;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Logging;
using Meldanix.Localization;
using Meldanix.Types;

namespace Meldanix.SAPIntegration.Common.Scheduler
{
    internal class MaintenanceTaskSchedulable : ISchedulable
    {
        internal static readonly long MAX_ALLOWED_MONITOR_SECONDS = 3600L;
        internal static readonly long MIN_ALLOWED_MONITOR_SECONDS = 20L;
        

        private bool _cancelRequested = false;
        private long _processed = 0;
        private SchedulerTaskType _taskType;
        private static object _sqDictLock = new object();     

        internal MaintenanceTaskSchedulable(SchedulerTaskType taskType)
        {
            _taskType = taskType;
        }

        public long Execute(Session session, System.IProgress<ExecuteTaskProgressInfo> progress)
        {
            try
            {
                // A task type other than the two purge values matches no case, so nothing runs and
                // 0 is returned without an error.
                switch (_taskType)
                {
                    case SchedulerTaskType.BIConnectorTransactionLogPurge:
                        {
                            BICTransactionLogPurge purge = new BICTransactionLogPurge(session.DataSourceName);
                            TraceLogWriter.Write("Running BIC transaction log purge");
                            purge.PerformPurge(session);
                            TraceLogWriter.Write("Completed BIC transaction log purge");
                            break;
                        }
                    case SchedulerTaskType.BIConnectorLogPurge:
                        {
                            BICLogPurge purge = new BICLogPurge(session.DataSourceName);
                            TraceLogWriter.Write("Running BIC log purge");
                            purge.PerformPurge(session);
                            TraceLogWriter.Write("Completed BIC log purge");
                            break;
                        }
                }
            }
            catch (Exception ex)
            {
                // Errors from either purge are logged here and swallowed, so Execute still returns
                // normally and a failed purge never reaches the scheduler as an exception.
                ErrorViewerWriter.Write(ex, "Message Broker: Monitor tasks exception", Microsoft.Extensions.Logging.LogLevel.Error);
            }
            return _processed;
        }

        public void OnCancel()
        {
            // Only records the request, which is read back through WasCancelled. The purge calls
            // themselves receive no cancellation signal.
            _cancelRequested = true;
        }

        public bool WasCancelled
        {
            get { return _cancelRequested; }
        }

        private class MBMaintenanceProgressInfo : ExecuteTaskProgressInfo
        {
            public MBMaintenanceProgressInfo(string progress_info) : base(progress_info) { }
            public static string getNumProcessedFormatted(long processed, long total)
            {
                // Builds a progress suffix. For example, processed 5 and total 20 give ": 5/20".
                return string.Format(": {0}/{1}", processed, total);
            }
        }
    }
}
