/*
 * Represents one stored workflow timer and runs its task list against the work items in a queue,
 * either synchronously or through asynchronous Begin/End pairs that report progress. Configuration
 * is read from the wrapped lctimer record: flag bits, the period, the calendar and the task list
 * number. Execute takes the instance lock, records the start, queries the queue and processes
 * items one step behind the enumerator so the final item can be marked as last. It then records
 * the end with the processed count. Lazily loaded values (calendar, task list, execution windows,
 * queues) are cached with double-checked locking on the same lock that serializes execution.
 * Database errors that look like a lost connection are rethrown, while other per-item failures are
 * logged and processing continues.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlClient;
using System.Linq;
using System.Security.Principal;
using System.Text;
using System.Threading;
using Meldanix;
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Workflow;
using Meldanix.Core;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Data;
using Meldanix.Data.Exceptions;
using Meldanix.Data.Legacy;
using Meldanix.Impersonation;
using FenteLor;
using Meldanix.Workflow.Core.PropertyBags;
using Meldanix.Workflow.Core.Services;
using Meldanix.Workflow.Core.TaskExecution;
using Meldanix.Workflow.Core.Timers;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery;

namespace Meldanix.Workflow.Core;

/// <summary>
/// Most behaviour switches are flag bits on the data object, so changing the stored flags (see
/// refreshFlags) changes what the next execution does without rebuilding the object.
/// </summary>
public class Timer : CoreDataObjectContainerDataSourceBased<lctimer>, ITimer, ICoreObjectIndexed, ICoreObjectIndexedById, ICoreObjectIndexedByName, IDataIndexedById, IDataIndexedByName
{
	/// <summary>
	/// State object for BeginExecute, carried as the AsyncState of the IAsyncResult so
	/// GetExecuteProgress and EndExecute can find the delegate, the event subscription and the
	/// running count.
	/// </summary>
	private class ExecuteProgress
	{
		public ExecuteDelegate Delegate;

		public EventHandler<DocumentsProcessedEventArgs> DocumentsProcessedEventHandler;

		/// <summary>
		/// Written with Interlocked.Exchange from the event handler on the worker thread and read
		/// by GetExecuteProgress on the caller's thread.
		/// </summary>
		public long DocumentsProcessed;
	}

	/// <summary>
	/// State object for BeginExecuteIgnoreExecWindows; ItemsProcessed is filled from progress
	/// reports rather than from the DocumentsProcessed event.
	/// </summary>
	private class ExecuteWithProgressInfoProgress
	{
		public ExecuteWithProgressInfoDelegate Delegate;

		public long ItemsProcessed;
	}

	private delegate void ExecuteDelegate(Session session, IQueue queue, bool updateLastExecutionTime, WindowsIdentity identity, long updateDisplayAfter);

	private delegate void ExecuteWithProgressInfoDelegate(Session session, IQueue queue, bool updateLastExecutionTime, WindowsIdentityImpersonationHelper impersonationHelper, IProgress<TaskExecutorProgressInfo> progress);

	/// <summary>
	/// Derived timers report their kind through Type; only AfterTimeInQueue changes behaviour here,
	/// in IsDocumentAvailableForTimer.
	/// </summary>
	internal enum TimerType
	{
		Unknown,
		AtCertainTime,
		EveryTimePeriod,
		AfterTimeInQueue
	}

	/// <summary>
	/// Validate rejects any configured period shorter than this one minute, so 0 days, 0 hours and
	/// 0 minutes fails.
	/// </summary>
	protected static readonly TimeSpan _minPeriod = new TimeSpan(0, 1, 0);

	private static readonly WorkItemComparer _workitemcomparer = new WorkItemComparer();

	private readonly IPropertyBagProvider _bagProvider;

	private readonly ILifeCycleProvider _lifeCycleProvider;

	private readonly IQueueDataAccess _queueDataAccess;

	private readonly ITimerDataAccess _timerDataAccess;

	/// <summary>
	/// Guards both the lazy caches and the whole body of Execute. Monitor locks are reentrant, so
	/// the lazy getters called during an execution on the same thread do not deadlock.
	/// </summary>
	private object _lock = new object();

	/// <summary>
	/// Kept separate from _lock so another thread can set AbortProcessing while Execute holds _lock
	/// for the whole run.
	/// </summary>
	private object _abortLock = new object();

	/// <summary>
	/// Cached on first call to GetQueues and never refreshed for the life of this object.
	/// </summary>
	private ICoreObjectList<IQueue> _queuesForThisTimer;

	private ITaskList _taskList;

	private ExecutionWindowsByDay _executionWindows;

	private IBusinessCalendar _businessCalendar;

	/// <summary>
	/// Zero or negative disables DocumentsProcessed notifications, because processItem only raises
	/// them when this value is positive.
	/// </summary>
	private long _updateDisplayAfter;

	/// <summary>
	/// Checked once before processing starts and again before each item, so setting it stops a run
	/// between items and not in the middle of one.
	/// </summary>
	private bool _abortProcessing;

	public long ID => base.dataObject.timernum;

	public lctimer DataObject => base.dataObject;

	public string Name => base.dataObject.timername;

	public long LifeCycleID => base.dataObject.scope;

	/// <summary>
	/// Reads and writes go through _abortLock so a value set on one thread is seen by the executing
	/// thread.
	/// </summary>
	public bool AbortProcessing
	{
		get
		{
			bool result = false;
			lock (_abortLock)
			{
				result = _abortProcessing;
			}
			return result;
		}
		set
		{
			lock (_abortLock)
			{
				_abortProcessing = value;
			}
		}
	}

	public bool IsSchedulerTimer => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerIsSchedulerTimer);

	public bool IsRuleQueueTimer => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerExecutedOnOBRQSRule);

	public bool HasBeenConvertedToSchedulerTimer => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerConvertedToSchedulerTimer);

	public bool ServiceExecuteClearsScopedPropertyBagAfterAllItems => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerExecutionClearsBagAfterAllItemsInQueue);

	public bool IsAfterDocInQueueTimer => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerObsolete);

	internal virtual TimerType Type => TimerType.Unknown;

	/// <summary>
	/// Resolved once and cached. A null result is not cached, so each access retries the lookup and
	/// then throws InvalidConfigurationException.
	/// </summary>
	protected virtual IBusinessCalendar BusinessCalendar
	{
		get
		{
			if (_businessCalendar == null)
			{
				lock (_lock)
				{
					if (_businessCalendar == null)
					{
						// With business days at an institution level above 1, only the timer's own
						// default calendar is used. A calendar number of 0 or less leaves the
						// field null, which leads to the exception below.
						if (UseBusinessDays)
						{
							if ((long)Meldanix.Core.SystemProperties.GetSystemProperties(base.DataSourceName).InstitutionLevel > 1)
							{
								if (base.dataObject.defaultcalendar > 0)
								{
									_businessCalendar = Meldanix.Core.BusinessCalendars.BusinessCalendar.FromID(base.DataSourceName, base.dataObject.defaultcalendar);
								}
							}
							else
							{
								ILifeCycle lifeCycle = _lifeCycleProvider.GetLifeCycle(base.DataSourceName, base.dataObject.scope);
								_businessCalendar = lifeCycle.GetCalendar();
							}
						}
						else
						{
							// Without business days, and with business days at institution level 1
							// or lower, the calendar comes from the timer's life cycle, identified
							// by the scope column.
							ILifeCycle lifeCycle2 = _lifeCycleProvider.GetLifeCycle(base.DataSourceName, base.dataObject.scope);
							_businessCalendar = lifeCycle2.GetCalendar();
						}
					}
				}
			}
			if (_businessCalendar == null)
			{
				throw new InvalidConfigurationException("Business calendar has not been configured for timer " + ToString());
			}
			return _businessCalendar;
		}
	}

	public DateTime LastExecution
	{
		get
		{
			return base.dataObject.lastexecuted;
		}
		set
		{
			base.dataObject.lastexecuted = value;
		}
	}

	/// <summary>
	/// Compares against the BelviZa empty-time value rather than DateTime.MinValue, because an
	/// unexecuted timer stores that value in lastexecuted.
	/// </summary>
	internal bool HasEverExecuted => !BelviZaEmptyTime.IsBelviZaNull(base.dataObject.lastexecuted);

	/// <summary>
	/// The setter traces old and new values, so changes to the notification interval show up in
	/// verbose workflow traces.
	/// </summary>
	internal long UpdateDisplayAfter
	{
		get
		{
			return _updateDisplayAfter;
		}
		set
		{
			Trace(null, WorkflowTraceLevel.Verbose, "Timer {0} Set Display Update Interval Old {1} new {2}", this, _updateDisplayAfter, value);
			_updateDisplayAfter = value;
		}
	}

	/// <summary>
	/// Resolved lazily through ITaskListProvider using the actionnum column, and cached for later
	/// executions of this timer.
	/// </summary>
	public ITaskList TaskList
	{
		get
		{
			if (_taskList == null)
			{
				lock (_lock)
				{
					if (_taskList == null)
					{
						ITaskListProvider requiredService = ServiceProvider.GetRequiredService<ITaskListProvider>();
						_taskList = requiredService.GetTaskList(base.DataSourceName, TaskListID);
					}
				}
			}
			return _taskList;
		}
	}

	private bool FirstDocumentOnly => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerExecFirstDocsOnly);

	internal bool LogExecution => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerLogExecution);

	/// <summary>
	/// True only when a day count is configured and either the business-days-only flag or the
	/// calendar flag is set. With days = 0 the flags are ignored and the result is false.
	/// </summary>
	internal bool UseBusinessDays
	{
		get
		{
			if (base.dataObject.days > 0L)
			{
				if (!FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerUsesBusinessDaysOnly))
				{
					return FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerExecDaysUsingCalendar);
				}
				return true;
			}
			return false;
		}
	}

	internal bool UseExecutionWindows => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerUsesExecutionWindows);

	/// <summary>
	/// Built once. When execution windows are off this is an empty collection, so callers never see
	/// null.
	/// </summary>
	internal ExecutionWindowsByDay ExecutionWindows
	{
		get
		{
			if (_executionWindows == null)
			{
				lock (_lock)
				{
					if (_executionWindows == null)
					{
						ExecutionWindowsByDay executionWindowsByDay = new ExecutionWindowsByDay();
						if (UseExecutionWindows)
						{
							IEnumerable<IExecutionWindow> executionWindows = _timerDataAccess.GetExecutionWindows(base.DataSourceName, ID);
							foreach (IExecutionWindow executionWindow in executionWindows)
							{
								// Every returned window must be the concrete ExecutionWindow type,
								// otherwise this cast throws InvalidCastException.
								ExecutionWindow item = (ExecutionWindow)executionWindow;
								executionWindowsByDay.Add(item);
							}
						}
						_executionWindows = executionWindowsByDay;
					}
				}
			}
			return _executionWindows;
		}
	}

	/// <summary>
	/// Only meaningful together with execution windows; WithinExecutionWindow consults it before
	/// ending a run early.
	/// </summary>
	private bool StopExecutingWhenExecutionWindowEnds
	{
		get
		{
			if (UseExecutionWindows)
			{
				return FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerStopsWorkingAtExecutionWindow);
			}
			return false;
		}
	}

	private long TaskListID => base.dataObject.actionnum;

	private long DocumentTypeID => base.dataObject.itemtypenum;

	/// <summary>
	/// Combines the three stored columns, so days 1, hours 2 and minutes 30 gives 1.02:30:00.
	/// Seconds are always zero.
	/// </summary>
	internal TimeSpan ConfiguredPeriod
	{
		get
		{
			int days = OnBaseUtility.ConvertToInt32(base.dataObject.days);
			int hours = OnBaseUtility.ConvertToInt32(base.dataObject.hours);
			int minutes = OnBaseUtility.ConvertToInt32(base.dataObject.minutes);
			return new TimeSpan(days, hours, minutes, 0);
		}
	}

	private bool RespectQueueSortOrder => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerHonorsQueueSortOrder);

	private bool RespectOwnership => FlagUtility.IsFlagSet(base.dataObject.flags, TimerFlags.TimerRespectsOwnership);

	internal event EventHandler<DocumentsProcessedEventArgs> DocumentsProcessed;

	public Timer(string dataSourceName, lctimer dataObject)
		: base(dataObject)
	{
		Guard.DoNotVerify(dataSourceName);
		Guard.DoNotVerify(dataObject);
		base.DataSourceName = dataSourceName;
		_bagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
		_lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
		_queueDataAccess = ServiceProvider.GetRequiredService<IQueueDataAccess>();
		_timerDataAccess = ServiceProvider.GetRequiredService<ITimerDataAccess>();
	}

	public static ICoreObjectList<ITimer> GetAllTimers(string dataSourceName)
	{
		Guard.DoNotVerify(dataSourceName);
		return ServiceProvider.GetRequiredService<IDataSourceCache>().GetTimers(dataSourceName);
	}

	/// <summary>
	/// Reloads the flags first so a conversion to a scheduler timer made elsewhere is seen. If the
	/// reload fails, the cached flags are used as they are.
	/// </summary>
	public bool IsSchedulerTimerNow()
	{
		refreshFlags();
		return IsSchedulerTimer;
	}

	/// <summary>
	/// Walks the exception and each InnerException and returns true at the first provider error
	/// that matches one of the listed SQL states or Oracle message codes. errMsg receives the
	/// matching exception's whole message, and each match is written to the trace unconditionally.
	/// </summary>
	private static bool isDatabaseOffline(Exception ex, string dataSourceName, out string errMsg)
	{
		Guard.DoNotVerify(ex);
		Guard.DoNotVerify(dataSourceName);
		bool result = false;
		errMsg = string.Empty;
		for (Exception current = ex; current != null; current = current.InnerException)
		{
			OdbcException odbcException = current as OdbcException;
			SqlException sqlException = current as SqlException;
			Oracle.ManagedDataAccess.Client.OracleException oracleException = current as Oracle.ManagedDataAccess.Client.OracleException;
			if (odbcException != null)
			{
				foreach (OdbcError odbcError in odbcException.Errors)
				{
					bool offline = false;
					if (odbcError.SQLState != null)
					{
						// SQLSTATE class 08 is the standard connection-exception class. Errors
						// with a null SQLState are never treated as offline.
						offline = odbcError.SQLState.StartsWith("08");
						if (!offline)
						{
							offline = string.Compare(odbcError.SQLState, "42000", true) == 0;
						}
						if (!offline)
						{
							offline = odbcError.Message.Contains("ORA-12518");
							if (!offline)
							{
								offline = odbcError.Message.Contains("ORA-12514");
								if (!offline)
								{
									offline = odbcError.Message.Contains("ORA-12545");
								}
							}
						}
					}
					if (offline)
					{
						result = true;
						errMsg = odbcException.Message;
						WorkflowTrace.GetWorkflowTrace().WriteAlways(WorkflowTraceLevel.Error, "Datasource '{0}' not connected: '{1}'", dataSourceName, errMsg);
						break;
					}
				}
			}
			else if (sqlException != null)
			{
				foreach (SqlError sqlError in sqlException.Errors)
				{
					bool offline = false;
					// SqlError.State is a number, so it is turned into text and then put through
					// the same tests used for ODBC states.
					string state = Convert.ToString(sqlError.State);
					offline = state.StartsWith("08");
					if (!offline)
					{
						offline = string.Compare(state, "42000", true) == 0;
					}
					if (!offline)
					{
						offline = sqlError.Message.Contains("ORA-12518");
						if (!offline)
						{
							offline = sqlError.Message.Contains("ORA-12514");
							if (!offline)
							{
								offline = sqlError.Message.Contains("ORA-12545");
							}
						}
					}
					if (offline)
					{
						result = true;
						errMsg = sqlException.Message;
						WorkflowTrace.GetWorkflowTrace().WriteAlways(WorkflowTraceLevel.Error, "Datasource '{0}' not connected: '{1}'", dataSourceName, errMsg);
						break;
					}
				}
			}
			else if (oracleException != null)
			{
				foreach (Oracle.ManagedDataAccess.Client.OracleError oracleError in oracleException.Errors)
				{
					// Oracle errors are tested by error number and message text only, without an
					// SQL state prefix test.
					if (oracleError.Number == 42000 || oracleError.Message.Contains("ORA-12518") || oracleError.Message.Contains("ORA-12514") || oracleError.Message.Contains("ORA-12545"))
					{
						result = true;
						errMsg = oracleException.Message;
						WorkflowTrace.GetWorkflowTrace().WriteAlways(WorkflowTraceLevel.Error, "Datasource '{0}' not connected: '{1}'", dataSourceName, errMsg);
						break;
					}
				}
			}
			// Stops the walk down the inner exceptions once any level matched, so errMsg reflects
			// the outermost matching exception.
			if (result)
			{
				break;
			}
		}
		return result;
	}

	/// <summary>
	/// Returns true when the stored flags could be read, whether or not they differed. On false the
	/// cached flags are left untouched.
	/// </summary>
	private bool refreshFlags()
	{
		if (_timerDataAccess.TryGetFlags(base.DataSourceName, ID, out var flags))
		{
			if (base.dataObject.flags != flags)
			{
				Trace(null, WorkflowTraceLevel.Info, "Timer {0} Update flags: Old 0x{1:x} New 0x{2:x}", this, base.dataObject.flags, flags);
				base.dataObject.flags = flags;
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the instance notification interval and delegates to the overload below.
	/// </summary>
	internal IAsyncResult BeginExecute(Session session, IQueue queue, bool updateLastExecutionTime)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		return BeginExecute(session, queue, updateLastExecutionTime, UpdateDisplayAfter);
	}

	internal IAsyncResult BeginExecute(Session session, IQueue queue, bool updateLastExecutionTime, long updateDisplayAfter)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		Guard.DoNotVerify(updateDisplayAfter);
		ExecuteProgress executeProgress = new ExecuteProgress();
		// Captures the caller's impersonation token (null when the thread is not impersonating)
		// and duplicates it into a new identity. Execute then impersonates the same user on the
		// worker thread.
		WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent(ifImpersonating: true);
		WindowsIdentity identity = null;
		if (windowsIdentity != null && windowsIdentity.Token != IntPtr.Zero)
		{
			identity = new WindowsIdentity(windowsIdentity.Token);
		}
		executeProgress.Delegate = Execute;
		// Each notification overwrites the count, so the stored value is the most recent count
		// reported, not a sum.
		executeProgress.DocumentsProcessedEventHandler = delegate(object sender, DocumentsProcessedEventArgs args)
		{
			Interlocked.Exchange(ref executeProgress.DocumentsProcessed, args.ItemsProcessedCount);
		};
		// Subscribed here and removed only in EndExecute, so every BeginExecute must be paired
		// with EndExecute or the handler stays attached to this timer.
		DocumentsProcessed += executeProgress.DocumentsProcessedEventHandler;
		return executeProgress.Delegate.BeginInvoke(session, queue, updateLastExecutionTime, identity, updateDisplayAfter, null, executeProgress);
	}

	internal long GetExecuteProgress(IAsyncResult result)
	{
		Guard.DoNotVerify(result);
		return ((ExecuteProgress)result.AsyncState).DocumentsProcessed;
	}

	/// <summary>
	/// EndInvoke rethrows any exception from Execute. In that case the handler is not removed.
	/// </summary>
	internal long EndExecute(IAsyncResult result)
	{
		Guard.DoNotVerify(result);
		ExecuteProgress executeProgress = (ExecuteProgress)result.AsyncState;
		executeProgress.Delegate.EndInvoke(result);
		DocumentsProcessed -= executeProgress.DocumentsProcessedEventHandler;
		return executeProgress.DocumentsProcessed;
	}

	/// <summary>
	/// Same Begin/End pattern, but progress arrives through IProgress and the impersonation helper
	/// is created on the calling thread before the work is queued.
	/// </summary>
	internal IAsyncResult BeginExecuteIgnoreExecWindows(Session session, IQueue queue, bool updateLastExecutionTime)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		ExecuteWithProgressInfoProgress executeProgress = new ExecuteWithProgressInfoProgress
		{
			Delegate = ExecuteIgnoreExecWindows
		};
		// The callback stores the latest processed count for GetExecuteIgnoreExecWindowsProgress
		// to read.
		Meldanix.Common.Core.Scheduler.ServerProgress<TaskExecutorProgressInfo> progress = new Meldanix.Common.Core.Scheduler.ServerProgress<TaskExecutorProgressInfo>(delegate(TaskExecutorProgressInfo o)
		{
			executeProgress.ItemsProcessed = o.ProcessedItemCount;
		});
		WindowsIdentityImpersonationHelper impersonationHelper = WindowsIdentityImpersonationHelper.Create();
		return executeProgress.Delegate.BeginInvoke(session, queue, updateLastExecutionTime, impersonationHelper, progress, null, executeProgress);
	}

	internal long GetExecuteIgnoreExecWindowsProgress(IAsyncResult result)
	{
		Guard.DoNotVerify(result);
		return ((ExecuteWithProgressInfoProgress)result.AsyncState).ItemsProcessed;
	}

	internal long EndIgnoreExecWindowsExecute(IAsyncResult result)
	{
		Guard.DoNotVerify(result);
		ExecuteWithProgressInfoProgress executeWithProgressInfoProgress = (ExecuteWithProgressInfoProgress)result.AsyncState;
		executeWithProgressInfoProgress.Delegate.EndInvoke(result);
		return executeWithProgressInfoProgress.ItemsProcessed;
	}

	/// <summary>
	/// Runs without impersonation on the current thread, using the instance notification interval.
	/// </summary>
	internal void Execute(Session session, IQueue queue, bool updateLastExecutionTime)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		Execute(session, queue, updateLastExecutionTime, null, UpdateDisplayAfter);
	}

	internal void Execute(Session session, IQueue queue, bool updateLastExecutionTime, WindowsIdentity identity)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		Guard.DoNotVerify(identity);
		Execute(session, queue, updateLastExecutionTime, identity, UpdateDisplayAfter);
	}

	/// <summary>
	/// Core synchronous run. It checks the life cycle, impersonates if an identity is given, and
	/// then holds _lock for the whole run so two executions of one timer never overlap.
	/// </summary>
	internal void Execute(Session session, IQueue queue, bool updateLastExecutionTime, WindowsIdentity identity, long updateDisplayAfter)
	{
		Guard.VerifyArgumentNotNull(session, "session");
		Guard.VerifyArgumentNotNull(queue, "queue");
		Guard.DoNotVerify(identity);
		Guard.DoNotVerify(updateDisplayAfter);
		// A missing or disabled life cycle returns before any pre-processing, so the last
		// execution time is not updated and no start entry is logged.
		if (queue.LifeCycle == null || queue.LifeCycle.IsDisabled)
		{
			Trace(session, WorkflowTraceLevel.Info, "Timer {0}, Queue {1} cannot be executed due to the life cycle being disabled", this, queue);
			return;
		}
		IDisposable impersonation = null;
		if (identity != null)
		{
			impersonation = WindowsIdentityImpersonationHelper.Create(identity).Impersonate();
			// Thread.CurrentPrincipal is set in addition to OS impersonation so code that checks
			// the managed principal sees the same user. Only the impersonation is undone in the
			// finally block.
			Thread.CurrentPrincipal = new WindowsPrincipal(identity);
		}
		try
		{
			lock (_lock)
			{
				// An abort requested before the run starts skips even PreExecutionProcessing and
				// PostExecutionProcessing.
				if (AbortProcessing)
				{
					Trace(session, WorkflowTraceLevel.Info, "Timer {0}, Queue {1} Execution Aborting", this, queue);
					return;
				}
				long documentsProcessed = 0L;
				// The last execution time is stamped before any items run, so it records when the
				// run started even if the run later ends early or fails.
				PreExecutionProcessing(session, queue, updateLastExecutionTime);
				// If the window has already closed, or the timer is flagged as a rule queue timer,
				// no items are queried but the end is still recorded with a count of 0.
				if (!WithinExecutionWindow())
				{
					Trace(session, WorkflowTraceLevel.Trace, "Timer {0}, Queue {1} : Ending execution early due to execution window ending", this, queue);
				}
				else if (IsRuleQueueTimer)
				{
					string message = string.Format("Timer {0}, Queue {1} : Attempting to execute an obsolete timer on a rule queue", this, queue);
					Trace(session, WorkflowTraceLevel.Info, message);
				}
				else
				{
					IScopedPropertyBag scopedPropertyBag = null;
					try
					{
						// One bag is shared by every item in this run and cleared in the finally
						// block after the last one, so values set for one item stay visible to
						// later items.
						if (ServiceExecuteClearsScopedPropertyBagAfterAllItems)
						{
							scopedPropertyBag = _bagProvider.CreateScopedPropertyBag(session, PropertyBagCachePolicy.UseCachedPropertyBag);
						}
						using (IWorkItemResultsImpl workItemResultsImpl = GetWorkItems(session, queue))
						{
							// One settings object is reused for every item. processItem rewrites
							// IsFirstItem, BatchItemsRemaining and RespectOwnership before each
							// call, and the two override settings below make the executor take
							// those values from the timer.
							TaskExecutorSettings taskExecutorSettings = new TaskExecutorSettings();
							taskExecutorSettings.AllowedSuspendedTaskTypes = Enumerable.Empty<SuspendedTaskType>();
							taskExecutorSettings.ExecuteOnItemsInQueue = true;
							taskExecutorSettings.ScopedPropertyBag = scopedPropertyBag;
							taskExecutorSettings.ExecutionContext = TaskExecutionContext.Service;
							taskExecutorSettings.OverrideIsFirstItem = true;
							taskExecutorSettings.UpdateBatchItemsRemaining = false;
							// Items are processed one step behind the enumerator so the last one
							// can be flagged. With A, B and C: pass 1 only holds A, pass 2 runs A,
							// pass 3 runs B and, because the end was reached, then runs C with
							// isLast set.
							bool isFirstIteration = true;
							bool reachedEnd = false;
							bool isFirst = true;
							bool isLast = false;
							IWorkItem currentItem = null;
							IWorkItem nextItem = null;
							IWorkItem pendingItem = null;
							bool hasMore = false;
							// A failure on the first MoveNext is traced and rethrown to the outer
							// handler before any item is processed.
							try
							{
								hasMore = ((IEnumerator)workItemResultsImpl).MoveNext();
							}
							catch
							{
								Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1} : MoveNext (First) Failed", this, queue);
								hasMore = false;
								throw;
							}
							while (hasMore)
							{
								ExecutionResult executionResult = ExecutionResult.None;
								try
								{
									if (isFirstIteration)
									{
										currentItem = ((IEnumerator<IWorkItem>)workItemResultsImpl).Current;
										isFirstIteration = false;
									}
									else
									{
										currentItem = nextItem;
									}
									try
									{
										hasMore = ((IEnumerator)workItemResultsImpl).MoveNext();
									}
									catch
									{
										Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1} : MoveNext Failed", this, queue);
										hasMore = false;
										throw;
									}
									if (hasMore)
									{
										nextItem = ((IEnumerator<IWorkItem>)workItemResultsImpl).Current;
									}
									else
									{
										reachedEnd = true;
										nextItem = null;
									}
									// Checked after advancing the enumerator and before running
									// anything, so an abort leaves the pending item unprocessed.
									if (AbortProcessing)
									{
										Trace(session, WorkflowTraceLevel.Info, "Timer {0}, Queue {1} Execution Aborting before processing Work Item {2}", this, queue, (currentItem != null) ? currentItem.IdentificationStringShort : "null");
										break;
									}
									bool ownedByOther = false;
									// Items owned by another user are skipped without becoming the
									// pending item. The item still pending keeps waiting and may
									// end up as the last one processed.
									if (RespectOwnership && queue.SupportsOwnership)
									{
										UnityWorkItem unityWorkItem = UnityWorkItem.FindByQueueId(session, currentItem.ID, currentItem.ClassID, currentItem.WorkItemType, queue.ID);
										ownedByOther = unityWorkItem != null && unityWorkItem.OwnerID != 0 && unityWorkItem.OwnerID != session.User.ID;
										if (ownedByOther)
										{
											Trace(session, WorkflowTraceLevel.Trace, "Timer {0} did not execute on Work Item {1} in Queue {2}: item is owned by user {3}", this, currentItem.IdentificationStringShort, queue, unityWorkItem.OwnerID);
										}
									}
									if (!ownedByOther)
									{
										// The pending item is the previous eligible item. The
										// counter is incremented before the call, so the first
										// processed item receives 1 even if it is later skipped
										// because its lock fails.
										if (pendingItem != null)
										{
											documentsProcessed++;
											// With FirstDocumentOnly the very first processed item
											// is also flagged as last, and the check below then
											// ends the loop.
											if (isFirst && FirstDocumentOnly)
											{
												isLast = true;
											}
											executionResult = processItem(session, queue, pendingItem, taskExecutorSettings, documentsProcessed, isFirst, isLast, updateDisplayAfter);
											if (executionResult.Type == ExecutionResultType.Abort)
											{
												WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Trace, "Timer {0}, Queue {1}, Item {2} : Breaking Timer Execution", this, queue, (pendingItem != null) ? pendingItem.IdentificationStringShort : "NULL");
												break;
											}
											if (isFirst)
											{
												isFirst = false;
											}
										}
										if (FirstDocumentOnly && isLast)
										{
											Trace(session, WorkflowTraceLevel.Trace, "Timer {0}, Queue {1}, Item {2} : First document only", this, queue, (pendingItem != null) ? pendingItem.IdentificationStringShort : "NULL");
											break;
										}
										// The current item becomes pending only after the earlier
										// pending item has been handled, which keeps the one-item
										// lag.
										pendingItem = currentItem;
									}
									// When the enumerator is exhausted the held item is run
									// immediately with isLast set. A single-item queue therefore
									// runs that item as both first and last.
									if (reachedEnd)
									{
										isLast = true;
										if (pendingItem != null)
										{
											documentsProcessed++;
											executionResult = processItem(session, queue, pendingItem, taskExecutorSettings, documentsProcessed, isFirst, isLast, updateDisplayAfter);
										}
									}
								}
								catch (TaskTypeConfigurationException ex)
								{
									Timer.ReportException(session, ex, doinnerexceptions: false, dostacktrace: false);
									Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1}, Item {2} (processed {3}) : TaskTypeConfiguration Exception", this, queue, (pendingItem != null) ? pendingItem.IdentificationStringShort : "NULL", documentsProcessed);
									throw;
								}
								catch (Exception ex)
								{
									Timer.ReportException(session, ex, doinnerexceptions: true, dostacktrace: true);
									string errMsg;
									if (isDatabaseOffline(ex, session.DataSourceName, out errMsg))
									{
										Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1}, Item {2} (processed {3}) : Failed '{4}'", this, queue, (pendingItem != null) ? pendingItem.IdentificationStringShort : "NULL", documentsProcessed, errMsg);
										throw;
									}
									Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1}, Item {2} (processed {3}) : Failed to Execute", this, queue, (pendingItem != null) ? pendingItem.IdentificationStringShort : "NULL", documentsProcessed);
								}
								// An Abort result also ends the loop when it came from the item
								// handled at the end of the enumeration.
								if (executionResult.Type == ExecutionResultType.Abort)
								{
									Trace(session, WorkflowTraceLevel.Trace, "Timer {0}, Queue {1}, Item {2} : Breaking Timer Execution", this, queue, (pendingItem != null) ? pendingItem.IdentificationStringShort : "NULL");
									break;
								}
								// Rechecked after every item so a run that crosses the end of its
								// window stops between items.
								if (!WithinExecutionWindow())
								{
									Trace(session, WorkflowTraceLevel.Trace, "Timer {0}, Queue {1}, Item {2} : Ending execution early due to execution window ending", this, queue, (pendingItem != null) ? pendingItem.IdentificationStringShort : "NULL");
									break;
								}
							}
						}
					}
					catch (TaskTypeConfigurationException ex)
					{
						Timer.ReportException(session, ex, doinnerexceptions: true, dostacktrace: false);
						Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1} (processed {2}) : TaskTypeConfiguration Exception", this, queue, documentsProcessed);
						throw;
					}
					catch (Exception ex)
					{
						Timer.ReportException(session, ex, doinnerexceptions: true, dostacktrace: true);
						string errMsg;
						if (isDatabaseOffline(ex, session.DataSourceName, out errMsg))
						{
							Trace(session, WorkflowTraceLevel.Info, "Timer {0}, Queue {1}  (processed {2}) : Failed '{3}'", this, queue, documentsProcessed, errMsg);
							throw;
						}
					}
					finally
					{
						// Cleared even when an exception escapes, so scoped values do not leak
						// into the next run.
						if (ServiceExecuteClearsScopedPropertyBagAfterAllItems && scopedPropertyBag != null)
						{
							((ICollection<KeyValuePair<string, object>>)scopedPropertyBag).Clear();
						}
					}
				}
				// Reached after a normal finish, an early stop, an abort during the loop or a
				// swallowed error. The count reflects the items handed to processItem.
				Trace(session, WorkflowTraceLevel.Trace, "Timer {0}, Queue {1} : Documents Processed {2}", this, queue, documentsProcessed);
				PostExecutionProcessing(session, queue, documentsProcessed);
			}
		}
		finally
		{
			if (impersonation != null)
			{
				impersonation.Dispose();
			}
		}
	}

	/// <summary>
	/// Runs the timer's task list on one item under a keyword write lock. It returns the executor's
	/// result, or ExecutionResult.None when the item was skipped or failed.
	/// </summary>
	private ExecutionResult processItem(Session session, IQueue queue, IWorkItem workitem, TaskExecutorSettings executorSettings, long itemsprocessed, bool isfirst, bool islast, long updateDisplayAfter)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		Guard.DoNotVerify(workitem);
		Guard.DoNotVerify(executorSettings);
		Guard.DoNotVerify(itemsprocessed);
		Guard.DoNotVerify(updateDisplayAfter);
		ExecutionResult result = ExecutionResult.None;
		Trace(session, WorkflowTraceLevel.Verbose, "Timer {0}, Queue {1}, Item {2} ({3})", this, queue, workitem.IdentificationStringShort, itemsprocessed);
		bool locked = false;
		try
		{
			bool keywordsReadOnly = false;
			if (workitem is IWorkItemWithKeywords workItemWithKeywords)
			{
				keywordsReadOnly = workItemWithKeywords.IsKeywordsReadOnly;
			}
			// Items with read-only keywords are run without taking a lock. For the others a failed
			// try-lock means the item is skipped and only traced.
			if (!keywordsReadOnly)
			{
				locked = WorkflowUtils.TryLockWorkItem(session, workitem, LockType.cOB_DOCUMENT_KEYWORD_WRITE_LOCK, out var lockedItem);
				if (!locked)
				{
					long lockStatus = ((lockedItem != null) ? ((long)lockedItem.LockStatus) : 0L);
					Trace(session, WorkflowTraceLevel.Info, "Timer {0}, Queue {1}: Item {2} Try-Lock Failed {3}", this, queue, workitem.IdentificationStringShort, lockStatus);
				}
			}
			if (locked || keywordsReadOnly)
			{
				if (IsRuleQueueTimer)
				{
					string message = string.Format("Timer {0}, Queue {1} : Attempting to Process an Item an obsolete timer in a rule queue", this, queue);
					WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Info, message);
				}
				else
				{
					executorSettings.IsFirstItem = isfirst;
					// The executor is told 0 items remain for the last item and 1 otherwise; the
					// real remaining count is not passed.
					executorSettings.BatchItemsRemaining = (islast ? new long?(0L) : new long?(1L));
					executorSettings.RespectOwnership = RespectOwnership;
					TaskExecutor taskExecutor = new TaskExecutor(session, queue, EnumerableUtils.AsEnumerable(workitem), EnumerableUtils.AsEnumerable(TaskList), executorSettings, null);
					result = taskExecutor.Execute();
				}
				// Notifications fire for the first item and then for every multiple of the
				// interval. With an interval of 50 they fire at 1, 50, 100 and so on.
				if (updateDisplayAfter > 0 && itemsprocessed > 0)
				{
					if (itemsprocessed == 1 || itemsprocessed % updateDisplayAfter == 0)
					{
						OnDocumentsProcessed(session, queue, workitem, itemsprocessed);
					}
				}
			}
		}
		catch (TaskTypeConfigurationException)
		{
			throw;
		}
		catch (Exception e)
		{
			ReportException(session, e, doinnerexceptions: true, dostacktrace: false);
			string errMsg;
			if (isDatabaseOffline(e, session.DataSourceName, out errMsg))
			{
				Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1}, Item {2} (processed {3}) : Failed '{4}'", this, queue, (workitem != null) ? workitem.IdentificationStringShort : "NULL", itemsprocessed, errMsg);
				throw;
			}
			Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1}, Item {2} (processed {3}) : Failed to Execute", this, queue, (workitem != null) ? workitem.IdentificationStringShort : "NULL", itemsprocessed);
		}
		finally
		{
			// Unlocks only what this call locked, in finally so a failing task still releases the
			// lock. A failed unlock is traced and not thrown.
			if (locked && !WorkflowUtils.TryUnlockWorkItem(session, workitem, LockType.cOB_DOCUMENT_KEYWORD_WRITE_LOCK))
			{
				Trace(session, WorkflowTraceLevel.Error, "Timer {0}, Queue {1}: Item {2} Try-Unlock Failed", this, queue, (workitem != null) ? workitem.IdentificationStringShort : "NULL");
			}
		}
		return result;
	}

	/// <summary>
	/// Collects every available item before any task runs, closes the query, and then runs the task
	/// list once over the whole list. Suspended task types are allowed, and the suspended task is
	/// returned.
	/// </summary>
	internal TaskExecution.SuspendedTasks.SuspendedTask ExecuteAllowUI(Session session, IQueue queue, IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes, IProgress<TaskExecutorProgressInfo> progress = null)
	{
		Guard.VerifyArgumentNotNull(session, "session");
		Guard.VerifyArgumentNotNull(queue, "queue");
		Guard.DoNotVerify(allowedSuspendedTaskTypes);
		Guard.DoNotVerify(progress);
		if (queue.LifeCycle == null || queue.LifeCycle.IsDisabled)
		{
			throw new InvalidOperationException($"Timer {this}, Queue {queue} : Attempting to execute a non rule queue timer on a rule queue");
		}
		// Unlike Execute, this path does not hold _lock, check AbortProcessing, consult execution
		// windows or update the last execution time.
		List<IWorkItem> list = new List<IWorkItem>();
		using (IWorkItemResultsImpl workItemResultsImpl = GetWorkItems(session, queue))
		{
			while (((IEnumerator)workItemResultsImpl).MoveNext())
			{
				IWorkItem current = ((IEnumerator<IWorkItem>)workItemResultsImpl).Current;
				if (IsDocumentAvailableForTimer(session, queue, current))
				{
					list.Add(current);
					// FirstDocumentOnly stops at the first item that passes the availability
					// check, not at the first item in the queue.
					if (FirstDocumentOnly)
					{
						break;
					}
				}
			}
		}
		ITaskList taskList = TaskList;
		IWorkflowService requiredService = ServiceProvider.GetRequiredService<IWorkflowService>();
		requiredService.GetWorkflowProperties(session);
		TaskExecutorSettings taskExecutorSettings = new TaskExecutorSettings();
		taskExecutorSettings.AllowedSuspendedTaskTypes = allowedSuspendedTaskTypes;
		taskExecutorSettings.ExecuteOnItemsInQueue = true;
		taskExecutorSettings.ExecutionContext = TaskExecutionContext.Service;
		TaskExecutor taskExecutor = new TaskExecutor(session, queue, list, EnumerableUtils.AsEnumerable(taskList), taskExecutorSettings, progress);
		return (TaskExecution.SuspendedTasks.SuspendedTask)taskExecutor.Execute().SuspendedTask;
	}

	/// <summary>
	/// Runs ExecuteAllowUI under the caller's captured impersonation, with null passed as the
	/// allowed suspended task types. The impersonation is disposed when the call returns or throws.
	/// </summary>
	internal void ExecuteIgnoreExecWindows(Session session, IQueue queue, bool updateLastExecutionTime, WindowsIdentityImpersonationHelper impersonationHelper, IProgress<TaskExecutorProgressInfo> progress)
	{
		Guard.VerifyArgumentNotNull(session, "session");
		Guard.VerifyArgumentNotNull(queue, "queue");
		Guard.VerifyArgumentNotNull(impersonationHelper, "impersonationHelper");
		Guard.DoNotVerify(progress);
		using (impersonationHelper.Impersonate())
		{
			ExecuteAllowUI(session, queue, null, progress);
		}
	}

	/// <summary>
	/// Double-checked lazy load of the queues assigned to this timer, keyed by its number.
	/// </summary>
	private ICoreObjectList<IQueue> GetQueues()
	{
		if (_queuesForThisTimer == null)
		{
			lock (_lock)
			{
				if (_queuesForThisTimer == null)
				{
					_queuesForThisTimer = _queueDataAccess.GetQueuesForTimerID(base.DataSourceName, ID);
				}
			}
		}
		return _queuesForThisTimer;
	}

	/// <summary>
	/// Keeps the timer's queues, in the timer's order, whose ID also appears among the queues
	/// available to the session; queues outside the session's set are dropped.
	/// </summary>
	internal ICoreObjectList<IQueue> GetQueuesForSession(Session session)
	{
		Guard.VerifyArgumentNotNull(session, "session");
		ICoreObjectList<IQueue> queues = GetQueues();
		CoreObjectList<IQueue> coreObjectList = new CoreObjectList<IQueue>();
		IQueueProvider requiredService = ServiceProvider.GetRequiredService<IQueueProvider>();
		ICoreObjectList<IQueue> sessionQueues = requiredService.GetQueues(session);
		foreach (IQueue item in queues)
		{
			if (sessionQueues.Find(item.ID) != null)
			{
				coreObjectList.Add(item);
			}
		}
		return coreObjectList;
	}

	/// <summary>
	/// The base class has no schedule of its own. Each timer kind must override this or callers get
	/// InvalidOperationException.
	/// </summary>
	internal virtual DateTime GetNextExecution()
	{
		throw new InvalidOperationException("Timer.GetNextExecution must be overridden in a derived class");
	}

	/// <summary>
	/// A document type number of 0 means no item type filter is added, so every item in the queue's
	/// inbox is returned.
	/// </summary>
	internal WorkItemQueryImplWrapper CreateWorkItemQuery(ISession session, IQueue queue)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		WorkItemQueryImplWrapper workItemQueryImplWrapper = new WorkItemQueryImplWrapper(session, queue, CreateQueueQueryOptions());
		if (DocumentTypeID != 0L)
		{
			workItemQueryImplWrapper.AddWorkItemTypeID(DocumentTypeID);
		}
		return workItemQueryImplWrapper;
	}

	/// <summary>
	/// Exactly one of AddSort and AddDefaultSort is true, so results follow either the queue's own
	/// sort or the default sort.
	/// </summary>
	internal virtual QueueQuerySettings CreateQueueQueryOptions()
	{
		return new QueueQuerySettings
		{
			ListType = QueueQueryListType.Inbox,
			AddSort = RespectQueueSortOrder,
			AddDefaultSort = !RespectQueueSortOrder
		};
	}

	private IWorkItemResultsImpl GetWorkItems(Session session, IQueue queue)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		return CreateWorkItemQuery(session, queue).Execute();
	}

	/// <summary>
	/// The time stamp comes from the data source clock, not the local machine, and is saved right
	/// away so it persists even if the run fails.
	/// </summary>
	private void PreExecutionProcessing(Session session, IQueue queue, bool updateLastExecutionTime)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		Trace(session, WorkflowTraceLevel.Trace, "Timer {0}, Queue {1} Started. Last executed: {2}", this, queue, base.dataObject.lastexecuted);
		if (updateLastExecutionTime)
		{
			base.dataObject.lastexecuted = DataSource.GetDataSourceTime(session.DataSourceName);
			_timerDataAccess.UpdateLastExecutionTime(session.DataSourceName, ID, base.dataObject.lastexecuted);
		}
		if (LogExecution)
		{
			ITransactionLogService requiredService = ServiceProvider.GetRequiredService<ITransactionLogService>();
			requiredService.CreateEntry(session, queue.LifeCycleID, queue.ID, null, ObjectType.JobSchedulerTimerStarted, ID, Name, 0L, 0L, 0u, null, false);
		}
	}

	/// <summary>
	/// Logs the stop entry with the processed count when execution logging is on; it does not touch
	/// the last execution time.
	/// </summary>
	private void PostExecutionProcessing(Session session, IQueue queue, long documentsProcessed)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		Guard.DoNotVerify(documentsProcessed);
		Trace(session, WorkflowTraceLevel.Trace, "Timer {0}, Queue {1} Ended. Items Processed: {2}", this, queue, documentsProcessed);
		if (LogExecution)
		{
			ITransactionLogService requiredService = ServiceProvider.GetRequiredService<ITransactionLogService>();
			requiredService.CreateEntry(session, queue.LifeCycleID, queue.ID, null, ObjectType.JobSchedulerTimerStopped, ID, Name, documentsProcessed, 0L, 0u, null, false);
		}
	}

	protected void Trace(ISession session, WorkflowTraceLevel level, string message, params object[] args)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(message);
		Guard.DoNotVerify(args);
		WorkflowTrace.GetWorkflowTrace(session).Write(level, 1, message, args);
	}

	/// <summary>
	/// Checks the period minimum first, and then, for business-day timers, that a calendar resolves
	/// and has work periods. Reading BusinessCalendar itself throws InvalidConfigurationException
	/// when none is configured.
	/// </summary>
	protected virtual void Validate()
	{
		if (ConfiguredPeriod < _minPeriod)
		{
			throw new Exception($"Timer {this} period [{ConfiguredPeriod}] is less than minimum [{_minPeriod}]");
		}
		if (UseBusinessDays && BusinessCalendar == null)
		{
			throw new Exception($"Business Days Timer {ToString()}: missing or invalid calendar ID {base.dataObject.defaultcalendar}");
		}
		if (UseBusinessDays && !((Meldanix.Core.BusinessCalendars.BusinessCalendar)BusinessCalendar).HasWorkPeriods)
		{
			throw new Exception($"Business Days Timer {ToString()}: calendar {((Meldanix.Core.BusinessCalendars.BusinessCalendar)BusinessCalendar).ID} '{((Meldanix.Core.BusinessCalendars.BusinessCalendar)BusinessCalendar).Name}' has no defined work periods");
		}
	}

	/// <summary>
	/// Returns false only when windows are used, stop-at-window-end is set, and the data source
	/// time falls outside every window. In all other cases execution continues.
	/// </summary>
	private bool WithinExecutionWindow()
	{
		bool result = true;
		if (UseExecutionWindows && StopExecutingWhenExecutionWindowEnds && !ExecutionWindows.IsDateTimeWithinExecutionWindow(DataSource.GetDataSourceTime(base.DataSourceName)))
		{
			result = false;
		}
		return result;
	}

	/// <summary>
	/// Used only by ExecuteAllowUI. An item is excluded when another user owns it, or, for an
	/// after-time-in-queue timer, when it has not been in the queue long enough.
	/// </summary>
	private bool IsDocumentAvailableForTimer(ISession session, IQueue queue, IWorkItem document)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		Guard.DoNotVerify(document);
		bool result = true;
		if (RespectOwnership && queue.SupportsOwnership)
		{
			UnityWorkItem unityWorkItem = UnityWorkItem.FindByQueueId(session, document.ID, document.ClassID, document.WorkItemType, queue.ID);
			if (unityWorkItem != null && unityWorkItem.OwnerID != 0 && unityWorkItem.OwnerID != session.UserID)
			{
				Trace(session, WorkflowTraceLevel.Trace, "Timer {0} did not execute on Work Item {1} in Queue {2}: item is owned by user {3}", this, document.IdentificationStringShort, queue, unityWorkItem.OwnerID);
				result = false;
			}
		}
		else if (Type == TimerType.AfterTimeInQueue)
		{
			// An item qualifies when it entered before now minus the period. With a 2-day period
			// at 12:00 on the 10th, an entry at 11:00 on the 8th qualifies. An entry date that
			// cannot be found leaves the item available.
			DateTime t = DataSource.GetDataSourceTime(session.DataSourceName) - ConfiguredPeriod;
			if (queue.LifeCycle.TryGetEntryDateForWorkItem(session.DataSourceName, document, out var entryDate))
			{
				result = t > entryDate;
			}
		}
		return result;
	}

	/// <summary>
	/// Used in every trace and error message, in the form 12 'Nightly'.
	/// </summary>
	public override string ToString()
	{
		return $"{ID} '{Name}'";
	}

	/// <summary>
	/// Raised on the executing thread. BeginExecute's handler copies the count into the progress
	/// object that GetExecuteProgress reads.
	/// </summary>
	private void OnDocumentsProcessed(Session session, IQueue queue, IWorkItem document, long documentsProcessedCount)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(queue);
		Guard.DoNotVerify(document);
		Guard.DoNotVerify(documentsProcessedCount);
		if (this.DocumentsProcessed != null)
		{
			this.DocumentsProcessed(this, new DocumentsProcessedEventArgs(session, this, queue, document, documentsProcessedCount));
		}
	}

	/// <summary>
	/// Builds one trace entry describing the exception chain, with database error lists and
	/// optionally stack traces, and writes it unconditionally at error level.
	/// </summary>
	public static void ReportException(ISession session, Exception e, bool doinnerexceptions, bool dostacktrace)
	{
		Guard.DoNotVerify(session);
		Guard.DoNotVerify(e);
		StringBuilder stringBuilder = new StringBuilder();
		stringBuilder.AppendFormat("Workflow Exception Report: Inner Exceptions '{0}' Stack Trace '{1}'", doinnerexceptions, dostacktrace);
		stringBuilder.AppendLine();
		long level = 0L;
		for (Exception current = e; current != null; current = current.InnerException)
		{
			stringBuilder.AppendFormat("Exception Level {0}: Type '{1}' Message '{2}'", level, current.GetType(), current.Message);
			stringBuilder.AppendLine();
			DatabaseException databaseException = current as DatabaseException;
			DatabaseException foundException = databaseException;
			// Database errors are listed either when the level is itself a DatabaseException or
			// when IsDatabaseException can extract one from it.
			if (databaseException != null || DatabaseException.IsDatabaseException(current, out foundException))
			{
				long errorIndex = 0L;
				foreach (DatabaseError error in foundException.Errors)
				{
					stringBuilder.Append("Database Error #: ");
					stringBuilder.Append(errorIndex++);
					stringBuilder.Append(" Native: ");
					stringBuilder.Append(error.NativeError);
					stringBuilder.Append(" Msg: '");
					stringBuilder.Append(error.Message);
					stringBuilder.AppendLine("'");
				}
			}
			if (dostacktrace && current.StackTrace != null)
			{
				stringBuilder.AppendFormat("Exception Level {0}: Stack Trace", level);
				stringBuilder.AppendLine();
				stringBuilder.Append(current.StackTrace);
				stringBuilder.AppendLine();
			}
			// Without inner exceptions only the outermost level is reported.
			if (!doinnerexceptions)
			{
				break;
			}
			level++;
		}
		WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Error, stringBuilder.ToString());
	}
}
