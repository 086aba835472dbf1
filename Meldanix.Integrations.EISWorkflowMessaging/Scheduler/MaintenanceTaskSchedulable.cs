/*
 * Runs one maintenance pass over EIS message items, choosing the work from the task type given to
 * the constructor. The archiver type builds a MessageItemArchiver and calls PerformArchive. The
 * cleaner type builds a MessageItemCleaner and calls PerformCleanUp. Any other type does nothing.
 * Execute catches every exception, writes it to the error viewer and returns normally, so the
 * scheduler never sees a failure as a thrown exception.
 */
using System;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Integrations.EISWorkflowMessaging;
using Meldanix.Integrations.EISWorkflowMessaging.Scheduler;
using Meldanix.Localization;
using Meldanix.Logging;


namespace Meldanix.Integrations.EISWorkflowMessaging.Scheduler
{
	/// <summary>
	/// MaintenanceTaskSchedulable runs the message item archiver or cleaner
	/// depending on the task type it was created with.
	/// </summary>
	internal class MaintenanceTaskSchedulable : ISchedulable
	{
        internal static readonly long MAX_ALLOWED_MONITOR_SECONDS = 3600;
        internal static readonly long MIN_ALLOWED_MONITOR_SECONDS = 20;

		private static Object _sqDictLock = new Object();

        private bool _executionCancelled = false;
		private long _processed;
        private SchedulerTaskType _taskType;


		/// <summary>
		/// The task type is fixed here, so each instance performs the same kind of pass on every
		/// Execute call.
		/// </summary>
		internal MaintenanceTaskSchedulable( SchedulerTaskType taskType )
		{
            _taskType = taskType;
		}

		public long Execute( Session session, IProgress<ExecuteTaskProgressInfo> progress )
		{
            // A failure in either pass lands in the catch below and is logged at Error level. The
            // "Completed" trace line is then skipped, because it is written only after the pass
            // returns without throwing.
            try
            {
                switch( _taskType )
                {
                    case SchedulerTaskType.DETypeMonitorArchiverID:
                        MessageItemArchiver archiver = new MessageItemArchiver( session );
                        Meldanix.Logging.TraceLogWriter.Write( "Running Message Item archiver" );
                        archiver.PerformArchive( session );
                        Meldanix.Logging.TraceLogWriter.Write( "Completed Message Item archiver" );
                        break;

                    case SchedulerTaskType.DETypeMonitorCleanerID:
                        // The cleaner receives the data source name both separately and inside the
                        // session.
                        MessageItemCleaner cleaner = new MessageItemCleaner( session.DataSourceName, session );
                        Meldanix.Logging.TraceLogWriter.Write( "Running Message Item cleaner" );
                        cleaner.PerformCleanUp();
                        Meldanix.Logging.TraceLogWriter.Write( "Completed Message Item cleaner" );
                        break;

                    // Unknown task types write no trace line and no error; Execute still returns
                    // the counter.
                    default:
                        break;
                }
            }
            catch( Exception exc )
            {
                // general error
                ErrorViewerWriter.Write( exc, "EIS workflow messaging: Monitor tasks exception", Microsoft.Extensions.Logging.LogLevel.Error );
            }
			// The return value is the _processed field, which this class never changes, so it is 0
			// whatever the switch did.
			return _processed;
		}

		public void OnCancel()
		{
		}

		public bool WasCancelled
		{
			get { return _executionCancelled; }
		}

		#region private classes
		/////////////////////////////////////////////////////////////////////////////////
		private class MBMaintenanceProgressInfo : ExecuteTaskProgressInfo
		{
			public MBMaintenanceProgressInfo( String progress_info )
				: base( progress_info ) 
			{ }

			/// <summary>
			/// Formats a progress suffix; for example, processed 5 and total 12 give ": 5/12".
			/// </summary>
			public static String getNumProcessedFormatted( long processed, long total ) 
			{
				return String.Format( ": {0}/{1}", processed, total );
			}
		}
		/////////////////////////////////////////////////////////////////////////////////
		#endregion
	}
}
