using System;
using System.Collections.Generic;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core;
using Meldanix.Core.License;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Logging;
using Meldanix.Types;
using Meldanix.Core.Unity;

namespace Meldanix.Integrations.MessageBroker.Scheduler
{
	/// <summary>
	/// Runs one maintenance task of the type given at construction and reports a processed count.
	/// </summary>
	internal class MaintenanceTaskSchedulable : ISchedulable
	{
		#region private
		private class MBMaintenanceProgressInfo : ExecuteTaskProgressInfo
		{
			public MBMaintenanceProgressInfo(string progress_info)
				: base(progress_info)
			{
				// empty constructor
			}

			// progress information string format - colon plus string of two numbers.
			// For example, ": 89/1000" could be the progress information for 89 rows
			// processed out of a total of 1000.
			public static string getNumProcessedFormatted(long processed, long total)
			{
				return string.Format(": {0}/{1}", processed, total);
			}
		}
		#endregion

		#region internal
		// These constants may eventually come from an INI file or a db table, but for now, just
		// define the maximum and minimum values that can be passed into the monitors...1 hour and 20 sec.
		//
		internal static readonly long MAX_ALLOWED_MONITOR_SECONDS = 3600;
		/// <summary>
		/// Bounds given in seconds, meaning 20 seconds up to one hour.
		/// </summary>
		internal static readonly long MIN_ALLOWED_MONITOR_SECONDS = 20;

		/// <summary>
		/// Send queue monitor instances keyed by data source name.
		/// </summary>
		private static Dictionary<string, MessageBrokerSendQueueMonitor> _sendQueueMonitorsByDataSource = new Dictionary<string, MessageBrokerSendQueueMonitor>();

		/// <summary>
		/// Used for the lock when accessing _sendQueueMonitorsByDataSource.
		/// </summary>
		private static object _sqDictLock = new object();
		#endregion

		bool _executionCancelled;
		/// <summary>
		/// Never incremented here, so Execute always returns zero.
		/// </summary>
		long _processed;

		SchedulerTaskType _taskType;

		internal MaintenanceTaskSchedulable(SchedulerTaskType taskType)
		{
			_taskType = taskType;
		}

		#region ISchedulable Members

		/// <summary>
		/// This method is the main entry point for executing this maintenance task.
		/// </summary>
		/// <param name="session"></param>
		/// <param name="progress"></param>
		/// <returns>total processed records </returns>
		public long Execute(Session session, IProgress<ExecuteTaskProgressInfo> progress)
		{
			// Any exception is written to the error log and not rethrown, so the scheduler always
			// gets a normal return.
			try
			{
				switch (_taskType)
				{
					case SchedulerTaskType.MessageBrokerArchiver:
						// Call the archiver here...
						MessageBrokerArchiver archiver = new MessageBrokerArchiver(session.DataSourceName);
						TraceLogWriter.Write("Running Message Broker archiver");
						archiver.PerformArchival();
						TraceLogWriter.Write("Completed Message Broker archiver");
						break;

					case SchedulerTaskType.MessageBrokerCleaner:
						MessageBrokerCleaner cleaner = new MessageBrokerCleaner(session.DataSourceName);
						TraceLogWriter.Write("Running Message Broker cleaner");
						cleaner.PerformCleanUp();
						TraceLogWriter.Write("Completed Message Broker cleaner");
						break;

					case SchedulerTaskType.MessageBrokerSendQueueMonitor:
						// Send queue monitors are kept per data source and reused across runs, so
						// state held by a monitor outlives a single task execution.
						if (!(_sendQueueMonitorsByDataSource.TryGetValue(session.DataSourceName, out MessageBrokerSendQueueMonitor sendQueueMonitor) && sendQueueMonitor != null))
						{
							// The second lookup inside the lock stops two threads from both adding
							// a monitor for the same data source, which would make Add throw.
							lock (_sqDictLock)
							{
								//Check to see if another thread has created the monitor in the interim since the last check.
								if (!(_sendQueueMonitorsByDataSource.TryGetValue(session.DataSourceName, out sendQueueMonitor) && sendQueueMonitor != null))
								{
									sendQueueMonitor = new MessageBrokerSendQueueMonitor(session.DataSourceName);
									_sendQueueMonitorsByDataSource.Add(session.DataSourceName, sendQueueMonitor);
								}
							}
						}
						TraceLogWriter.Write("Running Message Broker send queue monitor");
						sendQueueMonitor.CheckSendQueue(session);
						TraceLogWriter.Write("Completed Message Broker send queue monitor");
						break;

					// Any other task type does nothing and returns zero.
					default:
						break;
				}

			}
			catch (Exception ex)
			{
				ErrorViewerWriter.Write(ex, "Message Broker: Monitor tasks exception", Microsoft.Extensions.Logging.LogLevel.Error);
			}
			return _processed;
		}
		
		public void OnCancel()
		{
		}

		public bool WasCancelled
		{
			get { return _executionCancelled; }
		}
		#endregion
	}
}
