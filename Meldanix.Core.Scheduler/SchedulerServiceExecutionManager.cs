/*
 * Drives one scheduler service against one data source: Execute loops, fetching due jobs for the
 * service's task group and handing each to a thread-pool worker, then settling jobs marked for
 * disabling or cancelling. Running jobs sit in a dictionary keyed by job ID under
 * _threadOptionsLock; workers add and remove their own entries, while the abort setter, the
 * disable/cancel pass and Dispose read them. Two flags under _lock track connection state, and the
 * first pass after a restoration restarts heartbeats and repairs orphaned and locked jobs. The
 * loop reads _schedulerService without a null check, so a record method must load it first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading;
using Meldanix.Common;
using Meldanix.Core.AdvancedAdmin.Common.Interfaces;
using Meldanix.Common.Core.ProcessMonitor;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Enumerations;
using Meldanix.Core.Scheduler.Data;
using Meldanix.Core.Scheduler.Meta;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.AdvancedAdmin.Factories;
using Meldanix.Data;
using Meldanix.Services;
using Guard = Meldanix.Common.Guard;
using LogLevel = Microsoft.Extensions.Logging.LogLevel;

namespace Meldanix.Core.Scheduler
{
	/// <summary>
	/// Dispose waits for running jobs only when AbortProcessing was set first; otherwise it only
	/// releases the per-job wait events.
	/// </summary>
	public class SchedulerServiceExecutionManager : IDisposable
	{
		private readonly string _serviceName;
		private string _serviceDataSourceName;
		private readonly string _taskGroupName;
		private readonly long _institution;

		/// <summary>
		/// The service's register row; replaced by each record method and lazily by
		/// GetTaskGroupName, and read by the loop, the heartbeat handler and workers for its ID and
		/// task group.
		/// </summary>
		private SchedulerService _schedulerService;

		/// <summary>
		/// Guards _threadOptionsCollection. The AbortProcessing setter takes this lock while
		/// already holding _abortLock, so taking _abortLock while holding this one would invert
		/// that order.
		/// </summary>
		private readonly object _threadOptionsLock = new object();
		private readonly IConnectionProps _connectionProps;
		private readonly object _abortLock = new object();
		/// <summary>
		/// Replaced on every reconnection by startHeartbeats, which disposes the previous one
		/// first.
		/// </summary>
		private ServerHeartbeat _heartbeat;
		private bool _abortProcessing;
		/// <summary>
		/// One entry per job currently owned by a worker thread, keyed by job ID; the worker adds
		/// it when it starts and removes it when it finishes, except while aborting, when the entry
		/// is left for Dispose.
		/// </summary>
		private readonly Dictionary<long, WorkerThreadOptions> _threadOptionsCollection = new Dictionary<long, WorkerThreadOptions>();
		private readonly object _lock = new object();
		/// <summary>
		/// Used by handleDueJob to pick the pause between starting jobs.
		/// </summary>
		private readonly Random _random = new Random();
		/// <summary>
		/// True once a database call has succeeded since the last outage; written only under _lock,
		/// but read without it by the loop, workers, connection helpers and the heartbeat handler.
		/// </summary>
		private bool _gotDatabaseConnection;
		/// <summary>
		/// Set together with _gotDatabaseConnection on the change to connected and cleared by
		/// Execute once every reconnect step has run, so those steps happen once per restoration.
		/// </summary>
		private bool _justRestoredDatabaseConnection;

		/// <summary>
		/// Twelve hours: a service that pinged the system task group (-2) within this window counts
		/// as servicing it, which stops this service from borrowing system jobs.
		/// </summary>
		private static readonly TimeSpan activeWithin = new TimeSpan(12,0,0);
		
		private readonly ISchedulerExecutionProps _executionProps;
		private readonly ISchedulerExecutionManagerExceptionHandler _exceptionManager;

		/// <summary>
		/// Task group name and institution are not validated; a blank task group name means no task
		/// group when the record is created or updated. When the connection opened by
		/// ensureSchedulerSystemTasksAreCreated succeeds it sets both connection flags, so the
		/// first Execute pass runs the reconnect steps.
		/// </summary>
		public SchedulerServiceExecutionManager(string servicename, string servicedatasourcename, string taskgroupname, long institution, IConnectionProps connectionprops, ISchedulerExecutionProps executionprops, ISchedulerExecutionManagerExceptionHandler exceptionmanager)
		{
			Guard.StringIsNotNullOrWhitespace(servicename, nameof(servicename));
			Guard.StringIsNotNullOrWhitespace(servicedatasourcename, nameof(servicedatasourcename));
			Guard.VerifyArgumentNotNull(connectionprops, nameof(connectionprops));
			Guard.VerifyArgumentNotNull(executionprops, nameof(executionprops));
			Guard.VerifyArgumentNotNull(exceptionmanager, nameof(exceptionmanager));
			
			_serviceName = servicename;
			_serviceDataSourceName = servicedatasourcename;
			_taskGroupName = taskgroupname;
			_institution = institution;
			_connectionProps = connectionprops;
			_executionProps = executionprops;
			_exceptionManager = exceptionmanager;

			ensureSchedulerSystemTasksAreCreated();
		}

		/// <summary>
		/// Dispose(false) has no work, so finalization releases nothing; cleanup happens only
		/// through Dispose().
		/// </summary>
		~SchedulerServiceExecutionManager()
		{
			Dispose(false);
		}
		
		#region PublicStuff

		/// <summary>
		/// Reads and writes go through _abortLock. Setting true calls Abort on the job of every
		/// tracked worker while also holding _threadOptionsLock; setting false only clears the flag
		/// and calls nothing on the jobs. The loop, each worker and Dispose all check this flag.
		/// </summary>
		public bool AbortProcessing
		{
			get
			{
				bool authorizationToGetResponse = false;
				lock (_abortLock)
				{
					authorizationToGetResponse = _abortProcessing;
				}

				return authorizationToGetResponse;
			}
			set
			{
				lock (_abortLock)
				{
					_abortProcessing = value;
					Utilities.Log(LogLevel.Trace, "{0}: Set AbortProcessing {1}", ToString(),_abortProcessing);
					if (_abortProcessing)
					{
						lock (_threadOptionsLock)
						{
							foreach (var options in _threadOptionsCollection.Values)
							{
								if (options.SchedulerJob != null)
								{
									Utilities.Log(LogLevel.Warning, string.Format("{0}: Abort Job {1}", ToString(), options.SchedulerJob.ID));
									options.SchedulerJob.Abort();
								}
							}
						}
					}
				}
			}
		}

		public string ServiceDataSourceName
		{
			get { return _serviceDataSourceName; }
		}

		public string ServiceName
		{
			get { return _serviceName; }
		}

		public string TaskGroupName
		{
			get { return _taskGroupName; } 
		}

		public long Institution 
		{
			get { return _institution; }
		}

		/// <summary>
		/// Loads the service record on first use behind a double-checked lock; an exception from
		/// that load reaches the caller. Only IDs above 0 and -2 are looked up, so a record with
		/// task group 0 or -1 yields an empty string, as does a group ID that TaskGroup.FromID
		/// cannot find.
		/// </summary>
		public string GetTaskGroupName()
		{
			var taskGroupName = string.Empty;

			if (_schedulerService == null)
			{
				lock (_lock)
				{
					if (_schedulerService == null)
					{
						GetSchedulerServiceRecord();
					}
				}
			}

			if (_schedulerService != null)
			{
				if (_schedulerService.TaskGroupID > 0 || _schedulerService.TaskGroupID == -2) // negative values are special System Ids , ad 0 means no task group
				{
					var taskGroup = TaskGroup.FromID(ServiceDataSourceName, _schedulerService.TaskGroupID);
					if (taskGroup != null)
						taskGroupName = taskGroup.Name;
				}

			}
			return taskGroupName;
		}

		/// <summary>
		/// Runs on the calling thread until AbortProcessing is set. handleDueJobs catches its own
		/// errors and is also the probe that marks the link live again after an outage, so it runs
		/// even while disconnected; when nothing starts it sleeps PauseIfNoDueJobsMilliSec, which
		/// keeps the loop from spinning.
		/// </summary>
		public void Execute()
		{
			try
			{
				for (; ; )
				{
					try
					{

						if (AbortProcessing)
						{
							Utilities.Log(LogLevel.Warning, "{0}: Aborting Execution", ToString());
							break;
						}

						// If any reconnect step throws, _justRestoredDatabaseConnection stays set
						// and the whole block is retried on the next pass, unless the error marks
						// the database offline, which clears both flags.
						if (_gotDatabaseConnection && _justRestoredDatabaseConnection)
						{
							Utilities.Log(LogLevel.Information, "DataSource '{0}': Re-connected", ToString());
							startHeartbeats();

							var orphanedJobCount = _schedulerService.UpdateOrphanedJobs();
							if (orphanedJobCount > 0)
							{
								Utilities.Log(LogLevel.Information, "{0}: Updated {1} Orphaned Jobs", ToString(), orphanedJobCount);
							}

							var lockedJobCount = UnlockAllLockedJobs();
							if (lockedJobCount > 0)
							{
								Utilities.Log(LogLevel.Information, "{0}: Unlocked {1} Locked Jobs", ToString(), lockedJobCount);
							}

							lock (_lock)
							{
								_justRestoredDatabaseConnection = false;
							}
						}

						handleDueJobs();

						if (_gotDatabaseConnection)
						{
							handleDisablingAndCancellingJobs();
						}
					}
					catch (Exception ex)
					{
						// Errors from the reconnect block or the disable/cancel pass land here. An
						// offline database clears the connection flags so the finally block waits
						// RetryIntervalMilliSec; any other error is reported and followed by a
						// MaxPauseBetweenJobsMilliSec sleep.
						string reason = null;
						if (Utilities.IsDatabaseOffline(ex, ToString(), out reason))
						{
							_exceptionManager.ReportLostConnectionException(_serviceName, ex, true, false, string.Format("{0} Offline: (Execute) [{1}]", ToString(), reason));
							onDatabaseConnectionLost();
						}
						else
						{
							_exceptionManager.ReportServiceException(_serviceName, ex, true, true);
							Utilities.Log(LogLevel.Warning, "{0}: Handled Exception. Pause for {1} msec", ToString(), _executionProps.MaxPauseBetweenJobsMilliSec);
							Thread.Sleep(_executionProps.MaxPauseBetweenJobsMilliSec);
						}
					}
					finally
					{
						// Runs after every pass, so while disconnected each retry of handleDueJobs
						// is spaced by RetryIntervalMilliSec.
						if (!_gotDatabaseConnection)
						{
							Utilities.Log(LogLevel.Warning, "{0}: Disconnected. Retry after {1} msec", ToString(), _executionProps.RetryIntervalMilliSec);
							Thread.Sleep(_executionProps.RetryIntervalMilliSec);
						}
					}
				}
			}
			catch (Exception ex)
			{
				// Only exceptions thrown from the inner catch or finally blocks reach here, since
				// the inner catch takes every Exception; reaching here ends the loop.
				Utilities.Log(LogLevel.Error, "*** SchedulerServiceExecutionManager.Execute CATCH OUTER EXCEPTION '{0}", ex.Message);
				_exceptionManager.ReportServiceException(_serviceName, _serviceDataSourceName, ex, true, true);
			}

			Utilities.Log(LogLevel.Trace, "{0}: Execute() Out", ToString());
		}
		#endregion PublicStuff

		#region PrivateStuff

		/// <summary>
		/// Called from Execute on each restoration; the handler it subscribes runs on the heartbeat
		/// timer's thread and shares the connection flags and _schedulerService with the loop.
		/// </summary>
		void startHeartbeats()
		{
			if (_heartbeat != null)
			{
				_heartbeat.Dispose();
				_heartbeat = null;
			}

			Utilities.Log(LogLevel.Trace, "{0}: Start Heartbeats", ToString());
			var task = new SchedulerServiceRole { FriendlyName = "UnitySchedulerService", DataSourceName = _serviceDataSourceName };
			var channel = new LocalHeartbeatChannel();
			_heartbeat = ProcessMonitor.CreateHeartbeat(task, channel);
			_heartbeat.ServerHeartbeatComplete += serverHeartbeat;
			Utilities.Log(LogLevel.Trace, "{0}: Started Heartbeats", ToString());
		}

		/// <summary>
		/// serverHeartbeat handler.
		/// This is called by the process monitor heartbeat timer, on its own thread.
		/// </summary>
		void serverHeartbeat(object sender, ServerHeartBeatArgs responseargs)
		{
			// Does nothing while disconnected. Otherwise it writes the service row, then calls
			// SchedulerJob.DoHeartbeat with the service ID and task group, passing 0 for both when
			// no record is loaded, and on a ResetCache request drops the data source cache and
			// reloads task metadata. Any exception is reported and swallowed here, not passed back
			// to the heartbeat timer.
			Guard.VerifyArgumentNotNull(responseargs, nameof(responseargs));
			
			Utilities.Log(LogLevel.Trace, "{0}: serverHeartbeat - Reset Cache {1}", ToString(), responseargs.ResetCache);

			try
			{
				if (!_gotDatabaseConnection)
				{
					Utilities.Log(LogLevel.Error, "serverHeartbeat failed: Datasource '" + _serviceDataSourceName + "' Not connected");
					return;
				}

				long schedulerServiceId = 0;
				long taskGroupId = 0;

				if (_schedulerService != null)
				{
					Utilities.Log(LogLevel.Trace, "{0}: serverHeartbeat - Update Database", ToString());
					if (!_schedulerService.UpdateDatabase())
					{
						Utilities.Log(LogLevel.Warning, "{0}: Failed to Heartbeat Service '{1}' ", ToString(), _schedulerService.ToString());
					}
					else
					{
						Utilities.Log(LogLevel.Trace, "{0}: Heartbeat Service '{1}' OK", ToString(), _schedulerService.ToString());
					}

					schedulerServiceId = _schedulerService.ID;
					taskGroupId = _schedulerService.TaskGroupID;
				}

				var count = SchedulerJob.DoHeartbeat(_serviceDataSourceName, schedulerServiceId, taskGroupId);
				Utilities.Log(LogLevel.Information, "{0}: '{1}' - {2} Jobs Heartbeat", ToString(), _schedulerService == null ? schedulerServiceId.ToString() : _schedulerService.ToString(), count);

				if (responseargs.ResetCache)
				{
					Utilities.Log(LogLevel.Trace, "{0}: Reset Cache", ToString());
					DataSource.DropCache(_serviceDataSourceName);
					onCacheReset();
				}
			}
			catch (Exception ex)
			{
				Utilities.Log(LogLevel.Information, "{0}: Heartbeat Failed", ToString());
				_exceptionManager.ReportServiceException(_serviceName, _serviceDataSourceName, ex, true, true);
			}

			Utilities.Log(LogLevel.Trace, "{0}: Out Heartbeat", ToString());
		}
		
		/// <summary>
		/// Opens a connection only when there are locked jobs. For each job, the locker returned by
		/// a failed TryLock is handed to TryUnlock, and only successful TryUnlock calls are
		/// counted: three locked jobs with two successful unlocks return 2. The connection is
		/// closed in finally, and exceptions reach the caller.
		/// </summary>
		public long UnlockAllLockedJobs()
		{
			IConnection connection = null;
			long unlockCount = 0;
			try
			{
				// could just call job.Unlock() but that may throw if job already unlocked
				var jobs = _schedulerService.GetAllLockedJobs();
				if (EnumerableUtils.HasItems(jobs))
				{
					connection = createConnection();
					var session = connection.Session as Session;
					foreach (var job in jobs)
					{
						LockableItem locker;
						if (!job.TryLock(session, out locker))
						{
							if (!job.TryUnlock(session, locker)) 
							{
								Utilities.Log(LogLevel.Warning, "Job {0}: Try-Unlock Failed", job.ID);
							}
							else
							{
								Utilities.Log(LogLevel.Trace, "Job {0}: Try-Unlock Succeeded", job.ID);
								unlockCount++;
							}
						}
					}
				}
			}
			finally
			{
				if (connection != null)
				{
					deleteConnection(connection);
				}
			}
			return unlockCount;
		}

		/// <summary>
		/// Starts this group's due jobs, may borrow system jobs, then marks the connection live.
		/// One DatabaseContext is created per call and used for both GetDueJobs queries.
		/// </summary>
		void handleDueJobs()
		{
			var count = 0;
			var systemTaskCount = 0;
			try
			{
				var dataContext = new DatabaseContext(_serviceDataSourceName);
				
				var jobs = SchedulerJob.GetDueJobs(dataContext, _schedulerService.TaskGroupID);

				// The sequence is counted before iterating, so the random pause between starts
				// applies only when more than one job is due.
				var jobsDue = jobs.Count();

				if(jobsDue > 0)
				{
					Utilities.Log(LogLevel.Information, String.Format("{0}: Got {1} Due Jobs", ToString(), jobsDue));

					var jobsMoreThanOne = jobsDue > 1;

					foreach (var job in jobs)
					{
						Utilities.Log(LogLevel.Trace, String.Format("{0}: Processing Due Job {1} (Status {2})", ToString(), job.ID, job.JobStatus));
						
						if (handleDueJob(job, _executionProps.MaxSimultaneousJobs, jobsMoreThanOne)) 
							count++;
						Utilities.Log(LogLevel.Trace, string.Format("{0}: Processed Due Job {1} (Status {2}) Count {3}", ToString(), job.ID, job.JobStatus, count));
					}
				}

				// If there are no custom jobs to do, but the system queue is not already
				// being serviced by another service, and we are allowed to service the
				// system queue then lets grab even custom jobs from the system queue
				// and run them. (Known issue - we may not release the queue until this
				// entire queue has been run)
				if (count == 0 && _schedulerService.TaskGroupID != -2 && _executionProps.AllowAnySystemJobs)
				{
					// Only do the extra work if there are no other services that have pinged in recently on the system queue
					if (!SchedulerService.GetActiveServicesForTaskGroup(new DatabaseContext(this._serviceDataSourceName), -2, activeWithin).Any())
					{
						// Reached only when this pass started none of its own group's jobs: count
						// holds jobs handleDueJob started, not jobs due, so with 5 due jobs that
						// are all running or deferred, count stays 0 and the system queue is still
						// tried. Jobs taken here use the MaxSimultaneousSystemJobs limit.
						var systemJobs = SchedulerJob.GetDueJobs(dataContext, -2);
						if(systemJobs.Count() > 0)
						{
							var systemJobsMoreThanOne = systemJobs.Count() > 1;
							Utilities.Log(LogLevel.Information, String.Format("{0}: Got {1} Due System Jobs", ToString(), systemJobs.Count()));

							foreach (var job in systemJobs)
							{
								if (handleDueJob(job, _executionProps.MaxSimultaneousSystemJobs, systemJobsMoreThanOne))
									systemTaskCount++;
							}
						}
						
					}
				}

				// None of this has thrown, even when it then failed later, so the database must be live we can do a loop later on to monitor.
				onDatabaseConnectionEstablished();
				
				// Sleeps only when nothing started in either queue; jobs that were due but skipped
				// as running or deferred still count as nothing started.
				if (count == 0 && systemTaskCount == 0)
				{
					Utilities.Log(LogLevel.Trace, "{0}: No New Jobs - Wait {1} msec", ToString(), _executionProps.PauseIfNoDueJobsMilliSec);
					Thread.Sleep(_executionProps.PauseIfNoDueJobsMilliSec);
				}

				
			}
			catch (Exception ex)
			{
				// This may be thrown in the DataSource login - which will lead to a new search 'database' name causing the 
				// Scheduler service to become schizoid where its 'tasks' are being run by a different process.
				// Catch it and see if the database is now offline - if so manageit.
				Utilities.Log(LogLevel.Error, "*** handleDueJobs Catch Exception '{0}'", ex.Message);

				// No sleep follows a non-offline error here; Execute waits only when the
				// connection is marked lost.
				string reason = null;
				if (Utilities.IsDatabaseOffline(ex, ToString(), out reason))
				{
					onDatabaseConnectionLost();
					_exceptionManager.ReportLostConnectionException(_serviceName, ex, true, false, string.Format("{0} Offline: (handleDueJobs) [{1}]",  ToString(), reason));
				}
				else
				{
					_exceptionManager.ReportServiceException(_serviceName, _serviceDataSourceName, ex, true, true);
				}
			}
		}

		/// <summary>
		/// Returns true only when the job was queued to the thread pool. The dictionary entry is
		/// added by workerThreadProc, not here, so a job that is queued but not yet started is
		/// neither counted against the limit nor seen as running; a second queueing of it is caught
		/// by the duplicate check in workerThreadProc.
		/// </summary>
		bool handleDueJob(SchedulerJob job, int maxsimultaneousjobs, bool dorandomdelay)
		{
			Guard.VerifyArgumentNotNull(job, "job");

			Utilities.Log(LogLevel.Trace, "{0}: Processing Due Job {1} (Status {2})", ToString(), job.ID, job.JobStatus);

			var started = false; // returned from function

			lock (_threadOptionsLock)
			{
				WorkerThreadOptions options;
				if (_threadOptionsCollection.TryGetValue(job.ID, out options)) 
				{
					Utilities.Log(LogLevel.Warning, "{0}: (HandleDueJob) Job {1} is already executing on Thread {2}", ToString(), job.ID, options.ThreadID);
				}
				else if (_executionProps.MaxSimultaneousJobs > 0 && _threadOptionsCollection.Count > maxsimultaneousjobs) 
				{
					// The limit applies only while MaxSimultaneousJobs is above zero, for system
					// jobs too, and defers only when the tracked count is above
					// maxsimultaneousjobs: with a limit of 4, a job still starts while 4 are
					// tracked and is deferred at 5.
					Utilities.Log(LogLevel.Warning, "{0}: Current Jobs Count {1} exceeds Max {2}. Job {3} deferred", ToString(), _threadOptionsCollection.Count, maxsimultaneousjobs, job.ID);
				} 
				else 
				{
					Utilities.Log(LogLevel.Warning, "{0}: (HandleDueJob) Assign a Thread for Job {1} ({2})", ToString(), job.ID, job.JobStatus);
					ThreadPool.QueueUserWorkItem(workerThreadProc, job);
					started = true;
				}
			}

			// Pause here (inside Main execution thread) - before we S(T)ART new job/thread rather than after
			// so that if we get only one job the pause happens, but not after it.
			// Do not pause between jobs if there is only one job (otherwise getting a
			// job *delayed* by the scheduler, and causing everything to lock up).
			if (started && dorandomdelay)
			{
				// Random.Next excludes the upper bound, so with Min 100 and Max 500 the pause is
				// 100 to 499 ms; equal values give exactly that pause.
				var pauseFor = _random.Next(_executionProps.MinPauseBetweenJobsMilliSec, _executionProps.MaxPauseBetweenJobsMilliSec);
				Utilities.Log(LogLevel.Trace, "{0}: Pausing for {1} msec", ToString(), pauseFor);
				Thread.Sleep(pauseFor);
			}
			return started;
		}

		/// <summary>
		/// Clears both flags, so the next successful poll counts as a restoration.
		/// </summary>
		private void onDatabaseConnectionLost()
		{
			lock (_lock)
			{
				if (_gotDatabaseConnection)
				{
					_gotDatabaseConnection = false;
				}
				_justRestoredDatabaseConnection = false;
			}
		}

		/// <summary>
		/// Sets both flags only on the change from disconnected, so calls while already connected,
		/// such as every poll and every finished job, do not repeat the reconnect steps.
		/// </summary>
		private void onDatabaseConnectionEstablished()
		{
			lock (_lock)
			{
				if (!_gotDatabaseConnection)
				{
					_gotDatabaseConnection = true;
					_justRestoredDatabaseConnection = true;
				}
			}
		}

		/// <summary>
		/// Holds _threadOptionsLock per job, including during the database update. A job no worker
		/// owns gets its final status directly: Disabling becomes Disabled and any other status
		/// becomes Cancelled. A job a worker owns has the requested status copied to the instance
		/// that worker runs and is aborted once; Aborting stops later passes from calling Abort
		/// again.
		/// </summary>
		void handleDisablingAndCancellingJobs()
		{
			foreach (var job in _schedulerService.GetDisablingAndCancellingJobs())
			{
				Utilities.Log(LogLevel.Trace, "{0}: Processing D/C Job {1} (Status {2})", ToString(), job.ID, job.JobStatus);

				lock (_threadOptionsLock)
				{
					WorkerThreadOptions options;
					if (!_threadOptionsCollection.TryGetValue(job.ID, out options))
					{
						// This job is not being executed now - so update it's status
						Utilities.Log(LogLevel.Trace, "{0}: (D/C) Handle Job {1} ({2})", ToString(), job.ID, job.JobStatus);
						job.JobStatus = job.JobStatus == JobStatus.Disabling ? JobStatus.Disabled : JobStatus.Cancelled;
						if (!job.UpdateDatabaseRecord())
						{
							Utilities.Log(LogLevel.Error, "{0}: (Handle D/C Jobs) Failed to Update Job {1} ({2})", ToString(), job.ID, job.JobStatus);
						}
						else
						{
							Utilities.Log(LogLevel.Trace, "{0}: (Handle D/C Jobs) Updated Job {1} ({2})", ToString(), job.ID, job.JobStatus);
						}
					}
					else
					{
						// This job is being executed now - so call the abort method for it
						Utilities.Log(LogLevel.Warning, "{0}: (D/C) Job {1} is on Thread {2}", ToString(), job.ID, options.ThreadID);
						if (!options.Aborting)
						{
							options.SchedulerJob.JobStatus = job.JobStatus;
							Utilities.Log(LogLevel.Information, "{0}: (Handle D/C Jobs) Abort Job {1} ({2}) on Thread {3}", ToString(), job.ID, options.SchedulerJob.JobStatus, options.ThreadID);
							options.Aborting = true;
							options.SchedulerJob.Abort();
						}
						else
						{
							Utilities.Log(LogLevel.Information, "{0}: (Handle D/C Jobs) Aborting Job {1} ({2}) on Thread {3}", ToString(), job.ID, options.SchedulerJob.JobStatus, options.ThreadID);
						}
					}
				}
			}
		}

		/// <summary>
		/// Called from serverHeartbeat after the data source cache is dropped; it rechecks the
		/// connection flag and reports any error instead of throwing it.
		/// </summary>
		void onCacheReset()
		{
			try
			{
				if (!_gotDatabaseConnection)
				{
					Utilities.Log(LogLevel.Error, "onCacheReset failed: Datasource '" + _serviceDataSourceName + "' Not connected");
					return;
				}

				Utilities.Log(LogLevel.Information, "onCacheReset: Datasource '" + _serviceDataSourceName + "'");
				SchedulerTaskMetaController.OnCacheReset(_serviceDataSourceName);
			}
			catch (Exception ex)
			{
				_exceptionManager.ReportServiceException(_serviceName, _serviceDataSourceName, ex, true, true);
			}
		}

		/// <summary>
		/// Connect errors reach the caller. A successful connect while marked disconnected calls
		/// onDatabaseConnectionEstablished, so any caller, including the constructor, the record
		/// methods, workers and UnlockAllLockedJobs, can trigger the next reconnect pass.
		/// </summary>
		IConnection createConnection()
		{
			var connection = ConnectionFactory.CreateConnection(_connectionProps);
			connection.Connect();
			if (!_gotDatabaseConnection)
			{
				var s = "Established OnBase Session '" + connection.Session.ID + "'";
				var session = connection.Session as Session;
				if (session != null)
				{
					s += string.Format("{0}", session.SessionID);
					if (session.User != null)
					{
						s += string.Format(" (User {0} '{1}')", session.User.ID, session.User.Name);
					}
				}
				Utilities.Log(LogLevel.Information, "'" + ToString() + "': " + s);
				onDatabaseConnectionEstablished();
			}
			return connection;
		}

		/// <summary>
		/// Disconnects only while the connection is open and the service is marked connected;
		/// during an outage the session is left open. Setting the parameter to null affects only
		/// this local copy.
		/// </summary>
		void deleteConnection(IConnection connection)
		{
			Guard.VerifyArgumentNotNull(connection, nameof(connection));
			
			if (connection != null && connection.IsConnected && _gotDatabaseConnection)
			{
				var s = "Remove OnBase Session '" + connection.Session.ID + "'";
				var session = connection.Session as Session;
				if (session != null)
				{
					s += string.Format("{0}", session.SessionID);
					if (session.User != null)
					{
						s += string.Format(" (User {0} '{1}')", session.User.ID, session.User.Name);
					}
				}
				Utilities.Log(LogLevel.Trace, s);
				connection.Disconnect();
				connection = null;
			}
		}

		/// <summary>
		/// Thread-pool entry queued by handleDueJob. The job registers itself under
		/// _threadOptionsLock; a duplicate ID leaves options null, so the job is skipped and the
		/// other worker's entry is left untouched.
		/// </summary>
		private void workerThreadProc(object obj)
		{
			Guard.VerifyArgumentNotNull(obj, "obj");

			var job = obj as SchedulerJob;
			Guard.VerifyArgumentNotNull(job, "job");

			var threadId = Thread.CurrentThread.ManagedThreadId;
			Utilities.Log(LogLevel.Trace, String.Format("{0}: In Worker thread {1} job {2} (Status {3})", ToString(), threadId, job.ID, job.JobStatus));

			IConnection connection = null;
			WorkerThreadOptions options = null;
			var dontDeleteConnection = false;
			try
			{
				lock (_threadOptionsLock)
				{
					if (!_threadOptionsCollection.ContainsKey(job.ID))
					{
						options = new WorkerThreadOptions(job, threadId);
						_threadOptionsCollection.Add(job.ID, options);
					}
					else
					{
						Utilities.Log(LogLevel.Warning, string.Format("{0}: Job {1} already being executed on thread {2}", ToString(), job.ID, _threadOptionsCollection[job.ID].ThreadID));
					}
				}

				if (AbortProcessing)
				{
					Utilities.Log(LogLevel.Warning, "{0}: job {1} Aborting Execution", ToString(), job.ID);
				}
				else if (options != null)
				{
					// Each job runs on its own connection with the service ID, or 0 when no record
					// is loaded; finishing without an exception marks the database reachable.
					connection = createConnection();
					var session = connection.Session as Session;
					job.Execute(session, _schedulerService != null ? _schedulerService.ID : 0, null);
					onDatabaseConnectionEstablished();
				}
				else
				{
					Utilities.Log(LogLevel.Warning, String.Format("{0}: Job {1} already being executed", ToString(), job.ID));
				}
			}
			catch (Exception ex)
			{
				Utilities.Log(LogLevel.Error, "*** workerThreadProc Catch Exception '{0}'", ex.Message);

				string reason = null;
				if (Utilities.IsDatabaseOffline(ex, ToString(), out reason))
				{
					onDatabaseConnectionLost();
					_exceptionManager.ReportLostConnectionException(_serviceName, ex, true, false, string.Format("{0} Offline: (job {1} task {2}) [{3}]", ToString(), job.ID, job.SchedulerTaskID, reason));
					// While offline the session is left rather than disconnected.
					dontDeleteConnection = true;
				}
				else
				{
					Utilities.Log(LogLevel.Error, string.Format("{0} still connected: (job {1} task {2})", ToString(), job.ID, job.SchedulerTaskID));
					_exceptionManager.ReportServiceException(_serviceName, _serviceDataSourceName, ex, true, true);
				}
			}
			finally
			{
				if (connection != null && !dontDeleteConnection)
				{
					deleteConnection(connection);
				}

				Utilities.Log(LogLevel.Trace, "{0}: job {1} Done (Status {2})", ToString(), job.ID, job.JobStatus);

				// While aborting, the entry and its event are left in place and the event is
				// signalled without taking _threadOptionsLock, which lets Dispose wait on it while
				// holding that lock. Otherwise the event is disposed and the entry removed,
				// freeing a slot for handleDueJob.
				if (AbortProcessing)
				{
					if (options != null)
					{
						options.AutoResetEvent.Set();
					}
				}
				else
				{
					lock (_threadOptionsLock)
					{
						if (options != null)
						{
							options.AutoResetEvent.Dispose();
							_threadOptionsCollection.Remove(job.ID);
						}
					}
				}
			}
		}

		/// <summary>
		/// Failures are reported rather than thrown, so construction completes even when the
		/// database is unreachable; the connection is closed either way.
		/// </summary>
		private void ensureSchedulerSystemTasksAreCreated()
		{
			IConnection connection = null;
			try
			{
				connection = createConnection();
				var o = new SchedulerSystemTasks(connection.Session as Session);
				o.EnsureDatabaseUpdated();
			}
			catch (Exception ex)
			{
				_exceptionManager.ReportServiceException(ServiceName, ServiceDataSourceName, ex, true, true);
			}
			finally
			{
				if (connection != null)
				{
					deleteConnection(connection);
				}
			}
		}

		/// <summary>
		/// Only the disposing path does work. With AbortProcessing set, it gathers every tracked
		/// worker's event and blocks in WaitAll while holding _threadOptionsLock; workers signal
		/// without that lock, so they can still finish. Then every remaining entry's event is
		/// disposed, but no entries are removed.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				WaitHandle[] waitHandles = null;
				var aborting = AbortProcessing;
				lock (_threadOptionsLock)
				{
					if (aborting)
					{
						Utilities.Log(LogLevel.Trace, "{0}: Aborted", ToString());
						waitHandles = _threadOptionsCollection
							.Select(o => o.Value.AutoResetEvent)
							.Where(o => o != null)
							.ToArray();
						if (waitHandles != null && waitHandles.Length > 0)
						{
							Utilities.Log(LogLevel.Trace, "{0}: Waiting on {1} threads", ToString(), waitHandles.Length);
							WaitHandle.WaitAll(waitHandles);
						}
					}

					foreach (var id in _threadOptionsCollection.Keys)
					{
						var options = _threadOptionsCollection[id];
						if (options != null)
						{
							options.AutoResetEvent.Dispose();
						}
					}
				}

			}
		}

		#endregion PrivateStuff

		#region IDisposable Members

		/// <summary>
		/// IDisposable interface implementation. Delegates to the <code>Dispose(bool)</code> method.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion IDisposable Members
		
		/// <summary>
		/// GetSchedulerServiceRecord returns true or false to say whether a record in the
		/// Scheduler Service register matches this service and identity
		/// and fills in the properties with the found values if so.
		/// </summary>
		public bool GetSchedulerServiceRecord()
		{
			// The identity is service name, domain, host and data source; when the machine has no
			// domain name, the host name is used as the domain too. _schedulerService is
			// overwritten even when no row matches, leaving it null, and connection errors reach
			// the caller.
			var result = false;
			IConnection connection = null;

			try
			{
				connection = createConnection();
				var session = connection.Session as Session;

				var o = new SchedulerDataAccess(session);
				var p = IPGlobalProperties.GetIPGlobalProperties();
				_schedulerService = o.GetSchedulerService(ServiceName, string.IsNullOrEmpty(p.DomainName) ? p.HostName : p.DomainName, p.HostName, ServiceDataSourceName);
				if (_schedulerService != null)
				{
					Utilities.Log(LogLevel.Trace, "Found existing Service '{0}': Domain '{1}' Machine '{2}' DS '{3}' Task Group ID {4} Institution {5}",
						_schedulerService.ServiceName, _schedulerService.Domain, _schedulerService.ServerName, _schedulerService.DataSourceName, _schedulerService.TaskGroupID, _schedulerService.Institution);
					result = true;
				}
			}
			finally
			{
				if (connection != null)
				{
					deleteConnection(connection);
				}
			}

			return result;
		}
		
		/// <summary>
		/// DeactivateSchedulerServiceRecord returns true or false to say whether this service's
		/// Scheduler Service register record has been safely deactivated
		/// </summary>
		public bool DeactivateSchedulerServiceRecord()
		{
			// Returns true when the row was already deactivated or when setting Deactivated
			// updated exactly one row; a missing row returns false. The logs print the raw domain
			// name, which may be empty even though the lookup used the host name.
			var result = false;
			IConnection connection = null;

			try
			{
				connection = createConnection();
				var session = connection.Session as Session;

				var networkIp = IPGlobalProperties.GetIPGlobalProperties();
				
				var dataAccess = new SchedulerDataAccess(session);
				_schedulerService = dataAccess.GetSchedulerService(ServiceName, string.IsNullOrEmpty(networkIp.DomainName) ? networkIp.HostName : networkIp.DomainName, networkIp.HostName, ServiceDataSourceName);
				if (_schedulerService == null)
				{
					Utilities.Log(LogLevel.Error, "Error Deactivating Service: Service does not exist - Name '{0}' Domain '{1}' Machine '{2}' DS '{3}' ",
						ServiceName, networkIp.DomainName, networkIp.HostName, ServiceDataSourceName);
				}
				else if (_schedulerService.Deactivated)
				{
					Utilities.Log(LogLevel.Warning, "Service already Deactivated: Name '{0}' Domain '{1}' Machine '{2}' DS '{3}'",
						ServiceName, networkIp.DomainName, networkIp.HostName, ServiceDataSourceName);
					result = true;
				}
				else
				{
					_schedulerService.Deactivated = true;
					result = dataAccess.UpdateSchedulerService(_schedulerService) == 1;
					if (result)
					{
						Utilities.Log(LogLevel.Trace, "Successfully Deactivated Service: Name '{0}' Domain '{1}' Machine '{2}' DS '{3}'",
							ServiceName, networkIp.DomainName, networkIp.HostName, ServiceDataSourceName);
					}
					else
					{
						Utilities.Log(LogLevel.Error, "Error Deactivating Service: Name '{0}' Domain '{1}' Machine '{2}' DS '{3}'",
							ServiceName, networkIp.DomainName, networkIp.HostName, ServiceDataSourceName);
					}
				}
			}
			finally
			{
				if (connection != null)
				{
					deleteConnection(connection);
				}
			}

			return result;
		}

		/// <summary>
		/// CreateOrUpdateSchedulerServiceRecord returns true or false to say whether a record in the
		/// Scheduler Service register for this service and identity
		/// was either created or updated.
		/// If the record does not exist and creating is not requested, this returns false.
		/// </summary>
		public bool CreateOrUpdateSchedulerServiceRecord(bool docreate, bool undeleting)
		{
			// A non-blank TaskGroupName is resolved to an ID, and the group is created when
			// absent; if it can be neither found nor created, ApplicationException is thrown after
			// the connection is closed. A blank name leaves the ID at 0.
			var result = false;
			IConnection connection = null;

			try
			{
				connection = createConnection();
				var session = connection.Session as Session;

				var dataAccess = new SchedulerDataAccess(session);

				var taskGroupID = (long)0;
				var networkIp = IPGlobalProperties.GetIPGlobalProperties();

				TaskGroup taskGroup;
				string errstr;
				if (!string.IsNullOrWhiteSpace(TaskGroupName))
				{
					taskGroup = dataAccess.GetTaskGroupByName(TaskGroupName);
					if (taskGroup == null)
					{
						taskGroup = dataAccess.CreateTaskGroup(TaskGroupName);
						if (taskGroup == null)
						{
							// There has already been a warning state the name does not exist
							// but this is a required error
							errstr = string.Format("Error: Service Name '{0}' Domain '{1}' Machine '{2}' DS '{3}' Can't find or create Task Group Name '{4}'",
								ServiceName, networkIp.DomainName, networkIp.HostName, ServiceDataSourceName, TaskGroupName);
							Utilities.Log(LogLevel.Error, errstr);
							throw new ApplicationException(errstr);
						}
					}
					taskGroupID = taskGroup.ID;
				}

				_schedulerService = dataAccess.GetSchedulerService(ServiceName, string.IsNullOrEmpty(networkIp.DomainName) ? networkIp.HostName : networkIp.DomainName, networkIp.HostName, ServiceDataSourceName);
				// With no matching row, docreate decides between creating one and returning false.
				if (_schedulerService == null)
				{
					if (docreate)
					{
						result = SchedulerService.TryCreateSchedulerService(session, ServiceName, taskGroupID, ServiceDataSourceName, Institution, out _schedulerService);
						if (!result)
						{
							Utilities.Log(LogLevel.Error, "Error Creating new Service Record: Name '{0}' Domain '{1}' Machine '{2}' DS '{3}' Task Group ID {4} Institution {5}",
								ServiceName, networkIp.DomainName, networkIp.HostName, ServiceDataSourceName, taskGroupID, Institution);
						}
						else
						{
							Utilities.Log(LogLevel.Trace, "Created new Service Record OK: Name '{0}' Domain '{1}' Machine '{2}' DS '{3}' Task Group ID {4} Institution {5}",
								_schedulerService.ServiceName, _schedulerService.Domain, _schedulerService.ServerName, _schedulerService.DataSourceName, _schedulerService.TaskGroupID, _schedulerService.Institution);
						}
					}
					else
					{
						Utilities.Log(LogLevel.Error, "Error Updating Service Record: Service Record does not Exist. Name '{0}' Domain '{1}' Machine '{2}' DS '{3}' Task Group {4} Institution {5}",
							ServiceName, networkIp.DomainName, networkIp.HostName, ServiceDataSourceName, taskGroupID, Institution);
					}
				}
				else
				{
					var changed = false;

					Utilities.Log(LogLevel.Trace, "Found Service Record '{0}': Domain '{1}' Machine '{2}' DS '{3}' Task Group ID {4} Institution {5} (Active = {6})",
						_schedulerService.ServiceName, _schedulerService.Domain, _schedulerService.ServerName, _schedulerService.DataSourceName, _schedulerService.TaskGroupID, _schedulerService.Institution,
						!_schedulerService.Deactivated);
					// Checked before undeleting, so a deactivated row with docreate false returns
					// false even when undeleting is requested.
					if (_schedulerService.Deactivated && !docreate)
					{
						Utilities.Log(LogLevel.Error, "Error Updating Service Record: Service is Deactivated. Name '{0}' Domain '{1}' Machine '{2}' DS '{3}' Task Group ID {4} Institution {5}",
							ServiceName, _schedulerService.Domain, _schedulerService.ServerName, _schedulerService.DataSourceName, _schedulerService.TaskGroupID, _schedulerService.Institution);
						return false;
					}
					else if (undeleting)
					{
						changed = true;
					}
					else
					{
						// Example: the row has task group 3 and the configured group is 7, so the
						// row is set to 7 and written. A deactivated row with no other differences
						// is still written, which reactivates it.
						if (taskGroupID != _schedulerService.TaskGroupID)
						{
							Utilities.Log(LogLevel.Warning, "Updating Service Record '{0}':  Update Task Group ID (Old {1} New {2})",
								ServiceName, _schedulerService.TaskGroupID, taskGroupID);
							_schedulerService.TaskGroupID = taskGroupID;
							changed = true;
						}
						if (Institution != _schedulerService.Institution)
						{
							Utilities.Log(LogLevel.Warning, "Updating Service Record '{0}':  Update Institution (Old {1} New {2})",
								ServiceName, _schedulerService.Institution, Institution);
							_schedulerService.Institution = Institution;
							changed = true;
						}
						// if is deactivated then before we do the update need to reactivate it
						changed |= _schedulerService.Deactivated;
					}

					// An unchanged row counts as success without a database write.
					if (!changed)
					{
						Utilities.Log(LogLevel.Trace, "Updating Service Record '{0}':  no changes", ServiceName);
						result = true;
					}
					else
					{
						if (_schedulerService.Deactivated)
						{
							Utilities.Log(LogLevel.Warning, "Updating Service Record '{0}':  Reactivating", ServiceName);
							_schedulerService.Deactivated = false;
						}
						result = _schedulerService.UpdateDatabase(session);
						if (!result)
						{
							Utilities.Log(LogLevel.Warning, "Updating Service Record '{0}': Error updating database", ServiceName);
						}
					}
				}
			}
			finally
			{
				if (connection != null)
				{
					deleteConnection(connection);
				}
			}

			return result;
		}
		
		/// <summary>
		/// Prefix used in most log lines and in exception reports.
		/// </summary>
		public override string ToString()
		{
			return string.Format("Service '{0}' Data Source '{1}'", _serviceName, _serviceDataSourceName);
		}
	}
}
