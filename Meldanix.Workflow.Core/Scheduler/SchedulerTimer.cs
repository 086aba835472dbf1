/*
 * Runs a configured timer over workflow queues. For each queue it queries the work items,
 * optionally keeping only those that entered the queue before a cutoff taken from a fixed period
 * or a business calendar, and passes them one at a time to a TaskExecutor together with the
 * timer's task list. The public Execute picks the queues and adds up the per-queue counts. The
 * per-queue Execute walks the results one item behind so it can tell which item is last, and
 * ProcessItem locks, executes and unlocks each item. An abort flag behind its own lock is checked
 * between queues and between items, so OnCancel from another thread stops the work at the next
 * check. The lazily built calendar and period share a second lock, and a static method maps life
 * cycles to queues to the scheduler timers attached to them.
 */
using Meldanix.Common;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Scheduler;
using Meldanix.Common.Core.Scheduler.Workflow;
using Meldanix.Core;
using Meldanix.Core.AdvancedAdmin.Common;
using Meldanix.Core.BusinessCalendars;
using Meldanix.Core.Scheduler.Interfaces;
using Meldanix.Data;
using Meldanix.Data.Legacy;
using static Meldanix.EnumerableUtils;
using Meldanix.Workflow.Core.TaskExecution;
using Meldanix.Workflow.Core.Trace;
using Meldanix.Workflow.Core.UnityLifeCycles;
using Meldanix.Workflow.Core.WorkItemQuery.Query;
using Meldanix.Workflow.Core.WorkItemQuery.Results;
using Meldanix.Workflow.Data;
using Meldanix.Workflow.DatabaseFlags;
using Meldanix.Workflow.Internal;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Providers;
using Meldanix.Workflow.Scheduler;
using Meldanix.Workflow.Services;
using Meldanix.Workflow.Shared;
using FlagUtility = Meldanix.Workflow.Shared.FlagUtility;
using Guard = Meldanix.Workflow.Shared.Guard;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WorkItemQuery;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Meldanix.Workflow.Core.Scheduler
{
	/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/*" />
	public class SchedulerTimer : CoreDataObjectContainerDataSourceBased<FenteLor.lctimer>, ISchedulerTimer, ISchedulable
	{
		/// <summary>
		/// Smallest allowed time-in-queue period, one minute; AfterTimeInQueuePeriod throws for
		/// anything shorter.
		/// </summary>
		private static readonly System.TimeSpan _minPeriod = new System.TimeSpan(0, 1, 0);

		private ITaskList _taskList = default(ITaskList);
		/// <summary>
		/// Built on first use by the BusinessCalendar property and reused for the life of this
		/// object.
		/// </summary>
		private IBusinessCalendar _businessCalendar = default(IBusinessCalendar);
		/// <summary>
		/// Read and written only through AbortProcessing, under _abortLock, because OnCancel may
		/// run on a different thread from the one executing the timer.
		/// </summary>
		private bool _abortProcessing;

		/// <summary>
		/// These three services are resolved from the ServiceProvider in both constructors; they
		/// supply queues, life cycles and the timer-to-queue links.
		/// </summary>
		private readonly ILifeCycleProvider _lifeCycleProvider;
		private readonly IQueueProvider _queueProvider;
		private readonly IQueueDataAccess _queueDataAccess;

		/// <summary>
		/// Cached result of AfterTimeInQueuePeriod. It is only meaningful once
		/// _initializedAfterTimeInQueuePeriod is true.
		/// </summary>
		private TimeSpan _afterTimeInQueuePeriod;
		/// <summary>
		/// Set only after the computed period passes the minimum check, so a rejected configuration
		/// is recomputed and rejected again on every access.
		/// </summary>
		private bool _initializedAfterTimeInQueuePeriod;

		/// <summary>
		/// When null, or when its QueueID is not positive, the public Execute runs on every queue
		/// linked to this timer instead of a single queue.
		/// </summary>
		private WFSchedulerTaskConfiguration _configuration = default(WFSchedulerTaskConfiguration);

		/// <summary>
		/// Guards the lazy initialisation of the calendar and the time-in-queue period.
		/// </summary>
		protected readonly object _lock = new object();
		/// <summary>
		/// Kept separate from _lock so that setting or reading the abort flag never waits on
		/// calendar or period initialisation.
		/// </summary>
		protected readonly object _abortLock = new object();

		/// <summary>
		/// Creates the scoped property bag that is shared across all items when
		/// ServiceExecuteClearsScopedPropertyBagAfterAllItems is set.
		/// </summary>
		private readonly IPropertyBagProvider _bagProvider;

		/// <include file="Includes.xml" path="Includes/parameterlessobsoleteconstructor[@name='SchedulerTimer']/*" />
		[Obsolete("The parameterless constructor is to be used only by Meldanix.Data", true)]
		public SchedulerTimer()
		{
			// Resolves the same services as the internal constructor but sets neither
			// DataSourceName nor a data object. The Obsolete attribute with error=true makes any
			// direct call in source a compile error.
			_bagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();
			_lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
			_queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
			_queueDataAccess = ServiceProvider.GetRequiredService<IQueueDataAccess>();
		}

		/// <include file="Includes.xml" path="Includes/internalconstructor[@name='SchedulerTimer']/*" />
		internal SchedulerTimer(string datasourcename, FenteLor.lctimer dataobject)
			: base(dataobject)
		{
			// An empty or whitespace data source name is rejected here, because the calendar, the
			// queue lookups and the data source time all depend on it.
			Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
			Guard.VerifyArgumentNotNull(dataobject, "dataobject");

			// Every later lookup for this timer, such as calendars, system properties and database
			// time, goes through this name.
			DataSourceName = datasourcename;
			_bagProvider = ServiceProvider.GetRequiredService<IPropertyBagProvider>();

			_lifeCycleProvider = ServiceProvider.GetRequiredService<ILifeCycleProvider>();
			_queueProvider = ServiceProvider.GetRequiredService<IQueueProvider>();
			_queueDataAccess = ServiceProvider.GetRequiredService<IQueueDataAccess>();
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/oncancel[@name='OnCancel']/*" />
		public void OnCancel()
		{
			// No session is available at this point, so the trace is obtained with a null session.
			WorkflowTrace.GetWorkflowTrace((ISession)null).Write(WorkflowTraceLevel.Normal, "Timer {0}: Cancel", ToString());
			// Only raises the flag. Running work stops at the next AbortProcessing check, which
			// comes before each item and after each queue, not immediately.
			AbortProcessing = true;
		}

		/// <include file="workflowcommontypes/Scheduler/ISchedulerTimer.cs" path="ISchedulerTimer/id[@name='ID']/*" />
		public long ID
		{
			get { return dataObject.timernum; }
		}

		/// <include file="workflowcommontypes/Scheduler/ISchedulerTimer.cs" path="ISchedulerTimer/name[@name='Name']/*" />
		public string Name
		{
			get { return dataObject.timername; }
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/abortprocessing[@name='AbortProcessing']/*" />
		public bool AbortProcessing
		{
			get
			{
				// The copy is taken inside the lock so the value returned is one consistent read
				// made under the same lock as the setter.
				bool tmp = false;
				lock (_abortLock)
				{
					tmp = _abortProcessing;
				}
				return tmp;
			}
			set
			{
				lock (_abortLock)
				{
					IWorkflowTrace trace = WorkflowTrace.GetWorkflowTrace();
					// Every change is written with WriteAlways, so cancellations appear in the
					// trace whatever the trace level is.
					_abortProcessing = value;
					trace.WriteAlways(WorkflowTraceLevel.State, "SchedulerTimer {0} Set AbortProcessing  {1}", ToString(), _abortProcessing);
				}
			}
		}

		/// <include file="workflowcommontypes/Scheduler/ISchedulerTimer.cs" path="ISchedulerTimer/isrulequeuetimer[@name='IsRuleQueueTimer']/*" />
		public bool IsRuleQueueTimer
		{
			// A timer with the QueueForReExecutionOnUpdate flag is treated as a rule-queue timer.
			// The per-queue Execute logs it and returns 0 without running any tasks.
			get { return FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.QueueForReExecutionOnUpdate); }
		}

		/// <include file="workflowcommontypes/Scheduler/ISchedulerTimer.cs" path="ISchedulerTimer/configuration[@name='Configuration']/*" />
		public ISchedulerTaskConfiguration Configuration
		{
			get { return _configuration; }
			// The value is cast to WFSchedulerTaskConfiguration, so any other
			// ISchedulerTaskConfiguration implementation throws InvalidCastException here. Null
			// passes through and means all linked queues.
			set { _configuration = (WFSchedulerTaskConfiguration)value; }
		}

		/// <include file="workflowcommontypes/Scheduler/ISchedulerTimer.cs" path="ISchedulerTimer/lifecycleid[@name='LifeCycleID']/*" />
		public long LifeCycleID
		{
			get { return dataObject.scope; }
		}

		/// <include file="workflowcommontypes/Scheduler/ISchedulerTimer.cs" path="ISchedulerTimer/serviceexecuteclearsscopedpropertybagafterallitems[@name='ServiceExecuteClearsScopedPropertyBagAfterAllItems']/*" />
		public bool ServiceExecuteClearsScopedPropertyBagAfterAllItems
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.ServiceExecuteClearsScopedPropertyBagAfterAllItems); }
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/businesscalendar[@name='BusinessCalendar']/*" />
		private IBusinessCalendar BusinessCalendar
		{
			get
			{
				// Double-checked initialisation: the unlocked test avoids taking the lock once the
				// calendar exists, and the second test inside the lock stops two threads from both
				// building it.
				if (_businessCalendar == null)
				{
					lock (_lock)
					{
						if (_businessCalendar == null)
						{
							if (UseBusinessDays)
							{
								// When the institution level is above 1, the timer's own default
								// calendar is used, and only if its id is positive. Otherwise the
								// field stays null and the check below throws.
								if ((long)Meldanix.Core.SystemProperties.GetSystemProperties(DataSourceName).InstitutionLevel > 1)
								{
									if (dataObject.defaultcalendar > 0)
									{
										_businessCalendar = Meldanix.Core.BusinessCalendars.BusinessCalendar.FromID(DataSourceName, dataObject.defaultcalendar);
									}
								}
								else
								{
									// The calendar comes from the timer's life cycle, which is
									// found through dataObject.scope. The same source is used
									// below when business days are not in use.
									ILifeCycle life = _lifeCycleProvider.GetLifeCycle(DataSourceName, dataObject.scope);
									_businessCalendar = life.GetCalendar();
								}
							}
							else
							{
								ILifeCycle life = _lifeCycleProvider.GetLifeCycle(DataSourceName, dataObject.scope);
								_businessCalendar = life.GetCalendar();
							}
						}
					}
				}
				// Reached with a null calendar only when the timer uses business days, the
				// institution level is above 1 and it has no positive default calendar id, or when
				// the life cycle returns no calendar.
				if (_businessCalendar == null)
				{
					throw new InvalidConfigurationException("Business calendar has not been configured for timer " + ToString());
				}
				return _businessCalendar;
			}
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/tasklist[@name='TaskList']/*" />
		private ITaskList TaskList
		{
			get
			{
				if (_taskList == null)
				{
					lock (_lock)
					{
						if (_taskList == null)
						{
							return ServiceProvider.GetRequiredService<ITaskListProvider>().GetTaskList(DataSourceName, TaskListID);
						}
					}
				}
				return _taskList;
			}
		}
		private bool FirstWorkItemOnly
		{
			// When set, the per-queue loop stops after the first item it actually processes, which
			// is passed to ProcessItem as both first and last.
			get { return FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.FirstWorkItemOnly); }
		}

		private bool LogExecution
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.LogExecution); }
		}
		private bool UseBusinessDays
		{
			// Requires both a positive day count and one of the two business-day flags. For
			// example, days = 0 with QueueTimeIsBusinessDay set gives false, and the cutoff falls
			// back to clock time.
			get { return (dataObject.days > 0) && (FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.QueueTimeIsBusinessDay) || FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.ProcessingIsBusinessDayIgnoringHolidays)); }
		}

		private long TaskListID
		{
			get { return dataObject.actionnum; }
		}
		private long DocumentTypeID
		{
			// A value of 0 means CreateWorkItemQuery adds no work item type filter, so every type
			// in the queue is returned.
			get { return dataObject.itemtypenum; }
		}

		private bool RespectQueueSortOrder
		{
			// Chooses between the queue's own sort (AddSort) and the default sort (AddDefaultSort)
			// in CreateQueueQuerySettings. Exactly one of the two is enabled.
			get { return FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.RespectQueueSortOrder); }
		}

		private bool RespectOwnership
		{
			get { return FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.RespectQueueOwnership); }
		}

		private bool IsAfterTimeInQueueTimer
		{
			// When set, the query is limited to items that entered the queue before the time from
			// GetQueueEntryTimeToCheck.
			get { return FlagUtility.IsFlagSet(dataObject.flags, TimerFlags.UseTimeInQueue); }
		}

		private TimeSpan AfterTimeInQueuePeriod
		{
			get
			{
				if (!_initializedAfterTimeInQueuePeriod)
				{
					lock (_lock)
					{
						if (!_initializedAfterTimeInQueuePeriod)
						{
							// A count that is not positive is treated as 0. The hours and minutes
							// below are handled the same way.
							int days = dataObject.days > 0 ? (int)OnBaseUtility.ConvertToInt32(dataObject.days) : 0;
							if (UseBusinessDays)
							{
								// In business-day mode only whole days count, and hours and
								// minutes are ignored. For example, days = 2 with hours = 5 gives
								// 2.00:00:00.
								_afterTimeInQueuePeriod = new TimeSpan(days, 0, 0, 0);
							}
							else
							{
								int hours = dataObject.hours > 0 ? (int)OnBaseUtility.ConvertToInt32(dataObject.hours) : 0;
								int minutes = dataObject.minutes > 0 ? (int)OnBaseUtility.ConvertToInt32(dataObject.minutes) : 0;
								// In clock mode all three parts are combined. For example, days 0,
								// hours 1, minutes 30 gives 01:30:00, while days 0, hours 0,
								// minutes 0 gives zero and fails the check below.
								_afterTimeInQueuePeriod = new TimeSpan(days, hours, minutes, 0);
							}
							// The exception leaves the initialised flag false, so every later read
							// recomputes the period and throws again until the configuration
							// changes.
							if (_afterTimeInQueuePeriod < _minPeriod)
							{
								throw new Exception(string.Format("Timer {0} period [{1}] is less than minimum [{2}]", this, _afterTimeInQueuePeriod, _minPeriod));
							}
							_initializedAfterTimeInQueuePeriod = true;
						}
					}
				}
				return _afterTimeInQueuePeriod;
			}
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/getallschedulertimersnocache[@name='GetAllSchedulerTimersNoCache']/*" />
		private static ICoreObjectList<ISchedulerTimer> GetAllSchedulerTimersNoCache(string dataSourceName)
		{
			Guard.StringIsNotNullOrWhitespace(dataSourceName, "dataSourceName");
			// CacheUse.Fetch together with the method name indicates a fresh read rather than
			// cached timers. Each scheduler timer is rebuilt from the underlying Timer's data
			// object.
			var timers = ServiceProvider.GetRequiredService<IDataSourceCache>().GetTimers(dataSourceName, CacheUse.Fetch);
			var schedulerTimers = new CoreObjectList<ISchedulerTimer>();
			// Only timers reporting IsSchedulerTimer are kept. The cast to Timer is how their
			// DataObject is reached.
			foreach (var t in timers.Where(o => o.IsSchedulerTimer))
			{
				schedulerTimers.Add(new SchedulerTimer(dataSourceName, ((Timer)t).DataObject));
			}
			return schedulerTimers;
		}

		/// <include file="Includes.xml" path="Includes/static[@name='SchedulerTimer']/fromid/*" />
		public static SchedulerTimer FromID(string datasourcename, long id)
		{
			Guard.StringIsNotNullOrWhitespace(datasourcename, "datasourcename");
			// The id is not checked; the lookup result is cast to SchedulerTimer, so any other
			// ISchedulerTimer implementation would throw InvalidCastException.
			Guard.DoNotVerify(id);
			return (SchedulerTimer)ServiceProvider.GetRequiredService<ISchedulerDataAccess>().GetSchedulerTimer(datasourcename, id);
		}

		/// <include file="Includes.xml" path="Includes/static[@name='SchedulerTimer']/getschedulertimersforqueues/*" />
		public static Dictionary<ILifeCycle, Dictionary<IQueue, ICoreObjectList<ISchedulerTimer>>> GetSchedulerTimersForQueues(ISession session)
		{
			Guard.VerifyArgumentNotNull(session, "session");

			Dictionary<ILifeCycle, Dictionary<IQueue, ICoreObjectList<ISchedulerTimer>>> output = new Dictionary<ILifeCycle, Dictionary<IQueue, ICoreObjectList<ISchedulerTimer>>>();

			// Queues, life cycles, timers and queue-timer links are all loaded up front, and the
			// nested loops below match them by ID in memory.
			var queues = ServiceProvider.GetRequiredService<IQueueProvider>().GetQueuesNoCache(session);
			var lifeCycles = ServiceProvider.GetRequiredService<ILifeCycleProvider>().GetLifeCyclesNoCache(session);
			var timers = GetAllSchedulerTimersNoCache(session.DataSourceName);
			var queueXTimerList = QueueXTimer.GetAllQueueXTimers(session.DataSourceName);
			QueueXTimerList validXQueueXTimers = new QueueXTimerList();
			// Keeps only the links whose timer is a scheduler timer, because timers holds nothing
			// else.
			foreach (QueueXTimer xt in queueXTimerList)
			{
				var timer = timers.Find(xt.TimerID);
				if (timer != null)
				{
					validXQueueXTimers.Add(xt);
				}
			}
			var LifeCycleIdToLifeCycleXQueues = ServiceProvider.GetRequiredService<IDataSourceCache>().GetLifeCycleXQueues(session.DataSourceName, CacheUse.Fetch);
			foreach (var lc in lifeCycles)
			{
				IOrderedEnumerable<ILifeCycleXQueue> xqueues;
				// A life cycle with no queue entries is left out of the result entirely.
				if (LifeCycleIdToLifeCycleXQueues.TryGetValue(lc.ID, out xqueues))
				{
					foreach (var xq in xqueues)
					{
						// Queue ids that cannot be found in the loaded queues are skipped without
						// error.
						var q = queues.Find(xq.QueueID);
						if (q != null)
						{
							var queueTimers = validXQueueXTimers.GetSchedulerTimersForQueue(session, q, timers);
							// Queues with no scheduler timers are omitted, and a life cycle is
							// added only once it has at least one such queue.
							if (queueTimers.Count != 0)
							{
								Dictionary<IQueue, ICoreObjectList<ISchedulerTimer>> lifeCycleQueues;
								if (!output.TryGetValue(lc, out lifeCycleQueues))
								{
									lifeCycleQueues = new Dictionary<IQueue, ICoreObjectList<ISchedulerTimer>>();
									output.Add(lc, lifeCycleQueues);
								}
								// Dictionary.Add throws ArgumentException if the same queue
								// appears twice in one life cycle's queue list.
								lifeCycleQueues.Add(q, queueTimers);
							}
						}
					}
				}
			}
			return output;
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/execute1[@name='Execute']/*" />
		private long Execute(ISession session, IQueue queue, IProgress<UnitySchedulerTimerProgressInfo> progress)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.VerifyArgumentNotNull(queue, "queue");
			Guard.DoNotVerify(progress);

			// This check runs before the abort check, so a queue with a missing or disabled life
			// cycle throws even while an abort is pending.
			if ((queue.LifeCycle == null) || queue.LifeCycle.IsDisabled)
			{
				string errorMessage = string.Format("Timer {0}, Queue {1} cannot be executed due to the life cycle being disabled", this, queue);
				WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, errorMessage);
				throw new InvalidOperationException(errorMessage);
			}

			long itemsprocessed = 0;

			// With an abort already requested, no query, pre-processing, post-processing or
			// transaction log entries happen, and 0 is returned.
			if (AbortProcessing)
			{
				WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.State, "Timer {0}, Queue {1} Execution Aborting", this, queue);
			}
			else
			{
				// A rule-queue timer returns before PreExecutionProcessing, so LogExecution writes
				// no start or end entries for it.
				if (IsRuleQueueTimer)
				{
					string errorMessage = string.Format("Timer {0}, Queue {1} : Attempting to execute an obsolete timer on a rule queue", this, queue);
					WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.State, errorMessage);
					return 0;
				}

				// Runs before the query. An exception thrown here escapes the try block below.
				PreExecutionProcessing(session, queue);

				IScopedPropertyBag scopedPropertyBag = default(IScopedPropertyBag);

				try
				{
					if (ServiceExecuteClearsScopedPropertyBagAfterAllItems)
					{
						// create a scoped property bag to persist scoped bag information across all items
						scopedPropertyBag = _bagProvider.CreateScopedPropertyBag(session, PropertyBagCachePolicy.CacheRandomAccess);
					}

					using (var items = GetWorkItems(session, queue))
					{
						// These settings object is shared by every ProcessItem call for this
						// queue, and ProcessItem rewrites IsFirstItem, BatchItemsRemaining and
						// RespectOwnership before each item.
						var executorSettings = new TaskExecutorSettings();
						executorSettings.AllowedSuspendedTaskTypes = Enumerable.Empty<SuspendedTaskType>();
						executorSettings.ExecuteOnItemsInQueue = true;
						executorSettings.ScopedPropertyBag = scopedPropertyBag;
						executorSettings.ExecutionContext = TaskExecutionContext.Timer;
						// We are manually determining values for IsFirstItem and BatchItemsRemaining,
						// so no other classes should be able to change them
						executorSettings.OverrideIsFirstItem = true;
						executorSettings.UpdateBatchItemsRemaining = false;

						// The loop works one item behind: current is the item just read, next is
						// the item peeked ahead, and prev is the item waiting to be processed. For
						// items A, B, C, the passes process nothing, then A, then B and, once the
						// end is seen, C.
						bool first = true;
						bool last = false;
						bool firstprocessed = true;
						bool islastprocessed = false;
						IWorkItem current = null;
						IWorkItem next = null;
						IWorkItem prev = null;
						bool moveNextResult = false;

						try
						{
							// The first MoveNext happens outside the loop so an empty queue skips
							// the loop entirely and returns 0 items processed.
							moveNextResult = items.MoveNext();
							if (!moveNextResult)
							{
								WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "Timer {0}, Queue {1} : No Items in Queue", this, queue);
							}
						}
						catch
						{
							WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "Timer {0}, Queue {1} : MoveNext (First) Failed", this, queue);
							moveNextResult = false;
							// A failure reading the first row is logged and rethrown to the outer
							// catch. The outer catch swallows it unless it is a
							// TaskTypeConfigurationException or the database is offline.
							throw;
						}

						// moveNextResult is true while the reader still holds an item in
						// items.Current that has not yet been moved into current.
						while (moveNextResult)
						{
							ExecutionResult result = ExecutionResult.None;
							try
							{
								// if this is the first item - use the first item out of the work item query
								// otherwise use the next item we peaked at
								if (first)
								{
									current = items.Current;
									first = false;
								}
								else
								{
									current = next;
								}

								// Peak at the next item to determine if the currently processing item is the last
								try
								{
									// Reading one item ahead is how the code learns that current
									// is the final item, so the last item can be given
									// BatchItemsRemaining = 0.
									moveNextResult = items.MoveNext();
								}
								catch
								{
									WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "Timer {0}, Queue {1} : MoveNext Failed", this, queue);
									moveNextResult = false;
									throw;
								}
								if (moveNextResult)
								{
									next = items.Current;
								}
								else
								{
									last = true;
									next = null;
								}

								// Checked before each item, so a cancellation stops the loop while
								// the item held in prev is left unprocessed.
								if (AbortProcessing)
								{
									WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.State, "Timer {0}, Queue {1} Execution Aborting before processing Work Item {2}", this, queue, current == null ? "null" : current.IdentificationStringShort);
									break;
								}

								//--- RespectOwnership
								bool usingowner = false;
								// An item owned by another user is skipped. prev is left
								// unchanged, so the earlier pending item is still processed on a
								// later pass. Items with owner 0 or owned by the session user are
								// processed.
								if (RespectOwnership && queue.SupportsOwnership)
								{
									UnityWorkItem uwi = UnityWorkItem.FindByQueueId(session, current.ID, current.ClassID, current.WorkItemType, queue.ID);
									usingowner = (uwi != null) && (uwi.OwnerID != 0) && (uwi.OwnerID != session.User.ID);
									if (usingowner)
									{
										WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "Timer {0} did not execute on Work Item {1} in Queue {2}: item is owned by user {3}", this, current.IdentificationStringShort, queue, uwi.OwnerID);
									}
								}

								if (!usingowner)
								{
									// prev is null on the first pass and while every earlier item
									// has been owned by someone else, so nothing is processed yet.
									if (prev != null)
									{
										++itemsprocessed;

										// With FirstWorkItemOnly, the first processed item is also
										// flagged as last, so its executor sees
										// BatchItemsRemaining = 0.
										if (firstprocessed && FirstWorkItemOnly)
										{
											islastprocessed = true;
										}

										if (progress != null)
										{
											progress.Report(new UnitySchedulerTimerProgressInfo(queue, current, itemsprocessed));
										}

										// prev is passed here, not current; current becomes prev
										// further below and is processed on the next pass or in
										// the last block.
										result = ProcessItem(session, queue, prev, executorSettings, itemsprocessed, firstprocessed, islastprocessed);
										if (result.Type == ExecutionResultType.Break)
										{
											WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "Timer {0}, Queue {1}, Item {2} : Breaking Timer Execution", this, queue, prev == null ? "NULL" : prev.IdentificationStringShort);
											break;
										}

										if (firstprocessed)
										{
											firstprocessed = false;
										}
									}

									// islastprocessed is only true at this point after the
									// FirstWorkItemOnly branch above has processed one item, so
									// the loop ends after that single item.
									if (FirstWorkItemOnly && islastprocessed) // this means have processed first item
									{
										WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "Timer {0}, Queue {1}, Item {2} : First item only", this, queue, prev == null ? "NULL" : prev.IdentificationStringShort);
										break;
									}
									else
									{
										prev = current;
									}
								}

								// At the end of the results the pending item is processed at once,
								// as the last one. For a single item A, this block is where A
								// runs, with both first and last set to true.
								if (last)
								{
									islastprocessed = true;

									if (prev != null)
									{
										++itemsprocessed;

										result = ProcessItem(session, queue, prev, executorSettings, itemsprocessed, firstprocessed, islastprocessed);
									}
								}
							}
							catch (TaskTypeConfigurationException ex)
							{
								// Configuration errors in task types are reported and rethrown.
								// They stop all items in this queue and reach the outer catch,
								// which rethrows them again.
								Utilities.ReportServiceException(null, ex, false, false);
								WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "Timer {0}, Queue {1}, Item {2} (processed {3}) : TaskTypeConfiguration Exception", this, queue, prev == null ? "NULL" : prev.IdentificationStringShort, itemsprocessed);
								throw;
							}
							catch (Exception ex)
							{
								// For any other exception, processing continues with the next item
								// unless the database is offline, in which case the exception is
								// rethrown.
								Utilities.ReportServiceException(null, ex, true, true);

								string info = null;
								if (Utilities.IsDatabaseOffline(ex, session.DataSourceName, out info))
								{
									WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "*** SchedulerTimer.execute DATABASE OFFLINE Timer {0}, Queue {1}, Item {2} (processed {3}) : Failed '{4}'", this, queue, prev == null ? "NULL" : prev.IdentificationStringShort, itemsprocessed, info);
									throw;
								}

								// The exception is swallowed here. result stays None, so the loop
								// goes on to the next item.
								WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "*** SchedulerTimer.execute NO THROW Timer {0}, Queue {1}, Item {2} (processed {3}) : Failed to Execute", this, queue, prev == null ? "NULL" : prev.IdentificationStringShort, itemsprocessed);
							}

							// A Break result from the final ProcessItem in the last block ends the
							// loop here. A Break in the earlier call already exited inside the
							// try.
							if (result.Type == ExecutionResultType.Break)
							{
								WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "Timer {0}, Queue {1}, Item {2} : Breaking Timer Execution", this, queue, prev == null ? "NULL" : prev.IdentificationStringShort);
								break;
							}
						}
					} // using (items)
				} // try
				catch (TaskTypeConfigurationException ex)
				{
					// Configuration errors always propagate to the caller, and so skip
					// PostExecutionProcessing.
					Timer.ReportException(session, ex, true, false);
					WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "Timer {0}, Queue {1} (processed {2}) : TaskTypeConfiguration Exception", this, queue, itemsprocessed);
					throw;
				}
				catch (Exception ex)
				{
					// Other exceptions are swallowed unless the database is offline, so
					// PostExecutionProcessing still runs and the partial count is returned.
					Timer.ReportException(session, ex, true, true);
					string info = null;
					if (Utilities.IsDatabaseOffline(ex, session.DataSourceName, out info))
					{
						WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.State, "Timer {0}, Queue {1}  (processed {2}) : Failed '{3}'", this, queue, itemsprocessed, info);
						throw;
					}
				}
				finally
				{
					// The bag is cleared whether the loop finished, broke or threw, so scoped data
					// does not outlive this queue's run.
					if (ServiceExecuteClearsScopedPropertyBagAfterAllItems && scopedPropertyBag != null)
					{
						scopedPropertyBag.Clear();
					}
				}
				WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "Timer {0}, Queue {1} : Items Processed {2}", this, queue, itemsprocessed);

				// Runs after the try block as well, so the end log entry records the count even
				// when an exception was swallowed.
				PostExecutionProcessing(session, queue, itemsprocessed);
			} // if (!AbortProcessing)

			return itemsprocessed;
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/processitem[@name='ProcessItem']/*" />
		private ExecutionResult ProcessItem(ISession session, IQueue queue, IWorkItem workitem, TaskExecutorSettings executorSettings, long itemsprocessed, bool isfirst, bool islast)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(queue);
			Guard.DoNotVerify(workitem);
			Guard.DoNotVerify(executorSettings);
			Guard.DoNotVerify(itemsprocessed);
			ExecutionResult result = ExecutionResult.None;
			WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Normal, "Timer {0}, Queue {1}, Item {2} ({3})", this, queue, workitem.IdentificationStringShort, itemsprocessed);
			// Tracks whether this call holds the lock, so the finally block unlocks only items it
			// actually locked.
			bool didTryLock = false;
			try
			{
				bool isReadOnly = false;
				// Items whose keywords are read-only are executed without taking a lock. Items
				// that do not expose keywords are treated as writable and must be locked.
				IWorkItemWithKeywords kword = workitem as IWorkItemWithKeywords;
				if (kword != null)
				{
					isReadOnly = kword.IsKeywordsReadOnly;
				}

				if (!isReadOnly)
				{
					LockableItem lockStatus;
					// If the lock cannot be taken, for example because another process holds the
					// item, the item is skipped and result stays None.
					didTryLock = WorkflowUtils.TryLockWorkItem(session, workitem, LockType.Regular, out lockStatus);
					if (!didTryLock)
					{
						long ls = (lockStatus != null) ? (long)lockStatus.LockStatus : 0;
						WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.State, "Timer {0}, Queue {1}: Item {2} Try-Lock Failed {3}", this, queue, workitem.IdentificationStringShort, ls);
					}
				}


				if (didTryLock || isReadOnly)
				{
					if (IsRuleQueueTimer)
					{
						string errorMessage = string.Format("Timer {0}, Queue {1} : Attempting to Process an Item an obsolete timer in a rule queue", this, queue);
						WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.State, errorMessage);
					}
					else
					{
						// BatchItemsRemaining is only ever 0 for the last item and 1 otherwise,
						// not an actual count, because the loop only knows whether more items
						// follow.
						executorSettings.IsFirstItem = isfirst;
						executorSettings.BatchItemsRemaining = islast ? 0 : 1;
						executorSettings.RespectOwnership = RespectOwnership;

						// Runs the timer's task list on this one item.
						TaskExecutor exec = new TaskExecutor(session, queue, workitem.AsEnumerable(), TaskList.AsEnumerable(), executorSettings);
						result = exec.Execute();
					}
				}
				else
				{
					WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "*** Timer {0}, Queue {1}: Item {2} Skip Execute", this, queue, workitem.IdentificationStringShort);
				}
			}
			catch (TaskTypeConfigurationException)
			{
				// Rethrown untouched so the caller's own TaskTypeConfigurationException handling
				// reports it.
				throw;
			}
			catch (Exception ex)
			{
				string info = null;
				// An offline database is rethrown so the whole timer stops. Any other failure is
				// reported, logged, and the item counts as done with result None.
				if (Utilities.IsDatabaseOffline(ex, session.DataSourceName, out info))
				{
					Timer.ReportException(session, ex, true, false);
					WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "Timer {0}, Queue {1}, Item {2} (processed {3}) : Failed '{4}'", this, queue, workitem.IdentificationStringShort, itemsprocessed, info);
					throw;
				}
				else
				{
					Timer.ReportException(session, ex, true, true);
					WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "Timer {0}, Queue {1}, Item {2} (processed {3}) : Failed to Execute", this, queue, workitem.IdentificationStringShort, itemsprocessed);
				}
			}
			finally
			{
				// Unlocking happens in finally so an item locked here is released even when
				// execution throws. A failed unlock is only logged.
				if (didTryLock)
				{
					bool didUnlock = WorkflowUtils.TryUnlockWorkItem(session, workitem, LockType.Regular);
					if (!didUnlock)
					{
						WorkflowTrace.GetWorkflowTrace(session).WriteAlways(WorkflowTraceLevel.Off, "Timer {0}, Queue {1}: Item {2} Try-Unlock Failed", this, queue, workitem.IdentificationStringShort);
					}
				}
			}

			return result;
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/createworkitemquery[@name='CreateWorkItemQuery']/*" />
		private WorkItemQueryImplWrapper CreateWorkItemQuery(ISession session, IQueue queue, QueueQuerySettings queuequeryoptions)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(queue);
			Guard.DoNotVerify(queuequeryoptions);
			WorkItemQueryImplWrapper query = new WorkItemQueryImplWrapper(session, queue, queuequeryoptions);
			// Filter by Work Item Type
			if (DocumentTypeID != 0)
			{
				// A positive or negative id adds a type filter, and only 0 leaves the query
				// unfiltered.
				query.AddWorkItemTypeID(DocumentTypeID);
			}
			return query;
		}

		private QueueQuerySettings CreateQueueQuerySettings(ISession session)
		{
			Guard.DoNotVerify(session);
			QueueQuerySettings queryoptions = new QueueQuerySettings();
			// Only items in the queue's main list are queried.
			queryoptions.ListType = QueueQueryListType.Main;
			queryoptions.AddSort = RespectQueueSortOrder;
			queryoptions.AddDefaultSort = !RespectQueueSortOrder;
			if (IsAfterTimeInQueueTimer)
			{
				// The cutoff is worked out once per query, so items that cross it while the timer
				// is running are not picked up.
				queryoptions.WorkItemsInQueueBeforeDateTime = GetQueueEntryTimeToCheck(session);
			}
			return queryoptions;
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/getworkitems[@name='GetWorkItems']/*" />
		private IWorkItemResultsImpl GetWorkItems(ISession session, IQueue queue)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(queue);
			QueueQuerySettings queryoptions = CreateQueueQuerySettings(session);
			var query = CreateWorkItemQuery(session, queue, queryoptions);
			return query.Execute();
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/getqueueentrytimetocheck[@name='GetQueueEntryTimeToCheck']/*" />
		private DateTime GetQueueEntryTimeToCheck(ISession session)
		{
			Guard.DoNotVerify(session);
			DateTime bussinessday;
			// The database server's time is used rather than the local clock, so the cutoff
			// matches the queue entry times stored in the database.
			DateTime dbnow = DataSource.GetDataSourceTime(DataSourceName);

			if (UseBusinessDays)
			{
				// On a non-business day the count starts from the end of the previous business
				// day. For example, on a Sunday with a Monday-to-Friday calendar it starts from
				// Friday's close.
				if (!((Meldanix.Core.BusinessCalendars.BusinessCalendar)BusinessCalendar).IsBusinessDay(dbnow))
				{
					DateTime dt = ((Meldanix.Core.BusinessCalendars.BusinessCalendar)BusinessCalendar).GetEndOfBusinessDayBefore(dbnow);
					WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Normal, "'{0}' is not a business day. Using end of previous business day '{1}'", dbnow, dt);
					dbnow = dt;
				}

				// Counts back dataObject.days business days. In this branch the
				// AfterTimeInQueuePeriod value and its minimum check are not used.
				bussinessday = BusinessCalendar.DateBeforeBusinessDays(dbnow, dataObject.days);
			}
			else
			{
				// For example, a database time of 10:00 with a period of 1 day 2 hours gives a
				// cutoff of 08:00 the previous day. A period under one minute throws here.
				bussinessday = dbnow - AfterTimeInQueuePeriod;
			}
			return bussinessday;
		}

		private void PreExecutionProcessing(ISession session, IQueue queue)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(queue);
			WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "Timer {0}, Queue {1} Started", this, queue);

			// With LogExecution set, a TimerQueueStart entry is written for this timer and queue
			// before any item is processed.
			if (LogExecution)
			{
				ServiceProvider.GetRequiredService<ITransactionLogService>().CreateEntry(
								session,
								queue.LifeCycleID,
								queue.ID,
								null,
								ObjectType.TimerQueueStart,
								ID,
								Name,
								0,
								0,
								0u,
								null,
								false);
			}
		}

		private void PostExecutionProcessing(ISession session, IQueue queue, long workitemsprocessed)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(queue);
			Guard.DoNotVerify(workitemsprocessed);
			WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Verbose, "Timer {0}, Queue {1} Ended. Items Processed: {2}", this, queue, workitemsprocessed);
			if (LogExecution)
			{
				// The matching TimerQueueEnd entry carries the number of items processed.
				ServiceProvider.GetRequiredService<ITransactionLogService>().CreateEntry(
								session,
								queue.LifeCycleID,
								queue.ID,
								null,
								ObjectType.TimerQueueEnd,
								ID,
								Name,
								workitemsprocessed,
								0,
								0u,
								null,
								false);
			}
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/tostringoverride[@name='ToString']/*" />
		public override string ToString()
		{
			// Gives "[id] name", which is the form used by every trace message in this class.
			return string.Format(System.Globalization.CultureInfo.CurrentCulture, "[{0}] {1}", ID, Name);
		}

		/// <inheritdoc />
		long ISchedulable.Execute(Meldanix.Core.Session session, IProgress<ExecuteTaskProgressInfo> progress)
		{
			Guard.DoNotVerify(session);
			Guard.DoNotVerify(progress);

			IProgress<UnitySchedulerTimerProgressInfo> unityProgress = null;

			if (progress != null)
			{
				// Converts each timer progress report into a WFExecuteTaskProgressInfo, which
				// keeps only the ProgressText.
				unityProgress = new ServerProgress<UnitySchedulerTimerProgressInfo>(o => progress.Report(new WFExecuteTaskProgressInfo(o)));
			}
			// Passes the Session as an ISession to the public Execute, which chooses the queues.
			return Execute(session, progress: unityProgress);				
		}

		/// <include file="Includes.xml" path="Includes/class[@name='SchedulerTimer']/execute[@name='Execute']/*" />
		public long Execute(ISession session, IProgress<UnitySchedulerTimerProgressInfo> progress)
		{
			Guard.VerifyArgumentNotNull(session, "session");
			Guard.DoNotVerify(progress);

			long itemsprocessed = 0;

			CoreObjectList<IQueue> queues = new CoreObjectList<IQueue>();
			// A configured queue id restricts the run to that one queue, and an id that cannot be
			// found throws before any work starts.
			if (_configuration != null && _configuration.QueueID > 0)
			{
				IQueue queue = _queueProvider.GetQueue(session.DataSourceName, _configuration.QueueID);
				if (queue == null)
				{
					throw new Exception(string.Format("Timer {0}: Invalid Queue ID {1}", ToString(), _configuration.QueueID));
				}
				queues.Add(queue);
			}
			else
			{
				// Without a queue id, every queue linked to this timer's ID is run, in the order
				// the data access returns them.
				queues.AddRange(_queueDataAccess.GetQueuesForTimerID(session.DataSourceName, ID));
			}


			WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Normal, "Timer {0}: Execute on {1} Queues", ToString(), queues.Count);

			foreach (IQueue queue in queues)
			{
				WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Normal, "Timer {0}: Starting Execution on Queue {1}", ToString(), queue.ToString());

				// Counts from all queues are added together. Exceptions from a queue propagate and
				// stop the remaining queues.
				itemsprocessed += Execute(session, queue, progress);

				// Checked after each queue, so a cancellation that arrives during a queue still
				// lets that queue's loop finish its own check first.
				if (AbortProcessing)
				{
					WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.State, "Timer {0}: Aborting Execution on Queue {1}", ToString(), queue.ToString());
					break;
				}
				WorkflowTrace.GetWorkflowTrace(session).Write(WorkflowTraceLevel.Normal, "Timer {0}: Finished Execution on Queue {1}", ToString(), queue.ToString());
			}
			return itemsprocessed;
		}

		/// <include file="workflowcommontypes/Scheduler/ISchedulerTimer.cs" path="ISchedulerTimer/wascancelled[@name='WasCancelled']/*" />
		public bool WasCancelled
		{
			// Returns the current abort flag, so it also reads true when AbortProcessing was set
			// without OnCancel being called.
			get { return AbortProcessing; }
		}

		/// <summary>
		/// Wraps a timer progress report as an ExecuteTaskProgressInfo for ISchedulable callers,
		/// passing only the progress text to the base class.
		/// </summary>
		private class WFExecuteTaskProgressInfo : ExecuteTaskProgressInfo
		{
			public WFExecuteTaskProgressInfo(UnitySchedulerTimerProgressInfo progressInfo)
				: base(progressInfo.ProgressText)
			{
				Guard.DoNotVerify(progressInfo);
			}
		}
	}
}
