using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.SystemIssues.SystemReferentialIntegrity.Repairers
{
	/// <summary>
	/// Runs the predefined-task checks over a set of lifecycles, writes each finding to the report
	/// generator and, unless in find-only mode, repairs it through the data access object.
	/// </summary>
	internal sealed class InvalidPredefinedTaskRepairer : RepairerBase
	{
		#region Fields

		/// <summary>
		/// The <see cref="IReportGenerator"/> instance. This will be used to provide the reason a task was determined as invalid
		/// </summary>
		private readonly IReportGenerator _reportGenerator;

		/// <summary>
		/// The <see cref="ISystemReferentialIntegrityDataAccess"/> instance. This will be used to access and repair the data
		/// </summary>
		private readonly ISystemReferentialIntegrityDataAccess _dataAccess;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref="InvalidPredefinedTaskRepairer"/> class.
		/// </summary>
		/// <param name="category">The <see cref="ICategory"/> instance.</param>
		/// <param name="settings">The <see cref="SystemIssuesRepairerSettings"/> instance.</param>
		public InvalidPredefinedTaskRepairer(ICategory category, SystemIssuesRepairerSettings settings)
			: base(category, settings)
		{
			// Both collaborators are read from settings once, here, so a null settings object
			// fails at construction rather than partway through a run.
			_reportGenerator = settings.ReportGenerator;
			_dataAccess = settings.SystemReferentialIntegrityDataAccess;
		}

		#endregion Constructors

		#region RepairerBase Overrides

		/// <summary>
		/// Checks for system management issues or force repairs the system management issues present if <paramref name="findOnly"/>
		/// is <c>false</c>
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		/// <param name="progress">An <see cref="IProgress{T}"/> instance to report progress</param>
		/// <param name="cancellation">A <see cref="CancellationToken"/> instance used to cancel the repair operation</param>
		protected override HashSet<ItemIdAndName> FindOrRepair_LifeCycle(bool findOnly, HashSet<long> lifeCycleIds, IProgress<RepairProgressInfo> progress, CancellationToken cancellation)
		{
			// All checks add to this one set, so an item found by several checks is returned once,
			// as far as ItemIdAndName equality treats those entries as the same.
			HashSet<ItemIdAndName> issues = new HashSet<ItemIdAndName>();

			// The checks run in three groups: ad hoc tasks, then queues reusing one task list for
			// several work roles, then shared lists, flags and scopes. Each check queries the data
			// again, so in repair mode an earlier fix can change what a later check finds. In
			// find-only mode nothing changes, so one item can be reported by more than one check.
			ReportProgress(progress, LocalizedStringProvider.GetString("STR_RC_SEARCH_FOR_ADHOC_TASKS_WITH_ISSUES_DOTDOTDOT"));

			HashSetUtils.AddRange(issues, FixAdHocTaskUsedAsSystemWork(findOnly, lifeCycleIds));
			// Cancellation is checked only between checks. A check that has started runs to the
			// end, and repairs already written by earlier checks stay in place when the exception
			// is thrown.
			cancellation.ThrowIfCancellationRequested();

			HashSetUtils.AddRange(issues, FixAdHocTaskUsedAsUserWork(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			HashSetUtils.AddRange(issues, FixAdHocTaskUsedAsLoadBalancingWork(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			HashSetUtils.AddRange(issues, FixAdHocTaskUsedInMultipleScopes(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			ReportProgress(progress, LocalizedStringProvider.GetString("STR_RC_SEARCH_FOR_QUEUES_WITH_SAME_PREDEF_TASKS_DOTDOTDOT"));

			HashSetUtils.AddRange(issues, FixQueueThatUsesTaskListAsBothSystemWorkAndUserWork(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			HashSetUtils.AddRange(issues, FixQueueThatUsesTaskListAsBothSystemWorkAndLoadBalancingWork(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			HashSetUtils.AddRange(issues, FixQueueThatUsesTaskListAsBothUserWorkAndLoadBalancingWork(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			ReportProgress(progress, LocalizedStringProvider.GetString("STR_RC_SEARCH_FOR_PREDEFINED_TASKS_WITH_ISSUES_DOTDOTDOT"));

			// Validate the predefined tasks which can be queue dependent first

			// System work
			HashSetUtils.AddRange(issues, FixSystemWorkSharedByMultipleQueues(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// System Work is a Task List Flag
			HashSetUtils.AddRange(issues, FixSystemWorkWithWrongFlag(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// Wrong scope for System Work
			HashSetUtils.AddRange(issues, FixSystemWorkWithWrongScope(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// User work
			HashSetUtils.AddRange(issues, FixUserWorkSharedByMultipleQueues(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// User Work is a Task List Flag
			HashSetUtils.AddRange(issues, FixUserWorkWithWrongFlag(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// Wrong scope for User Work
			HashSetUtils.AddRange(issues, FixUserWorkWithWrongScope(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// load balancing work
			HashSetUtils.AddRange(issues, FixLoadBalancingWorkSharedByMultipleQueues(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// Load balancing work is a task list flag
			HashSetUtils.AddRange(issues, FixLoadBalancingWorkWithWrongFlag(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// Wrong scope for Load balancing Work
			HashSetUtils.AddRange(issues, FixLoadBalancingWorkWithWrongScope(findOnly, lifeCycleIds));
			cancellation.ThrowIfCancellationRequested();

			// The set mixes queue ids and task list ids, told apart by their ItemKind.
			return issues;
		}

		#endregion RepairerBase Overrides

		#region Implementation

		/// <summary>
		/// Fixes system tasks that are shared by multiple queues
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixSystemWorkSharedByMultipleQueues(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Each returned row is a queue whose system work task list is also used by another
			// queue.
			var queues = _dataAccess.GetQueuesThatShareSystemWork(lifeCycleIds);

			// The returned items are queues, but the report below lists the shared task lists.
			// This projection is deferred and is only evaluated when the HashSet is built, which
			// happens after the repair step.
			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.statenum, string.Empty, ItemKind.Queue));

			// The report is written before any repair so it is produced in both modes. Distinct
			// keeps a task list shared by three queues from being listed three times.
			_reportGenerator.AddPreDefinedTasksUsedInMultipleQueues(queues.Select(o => o.defsystemwork).Distinct());

			if (!findOnly)
			{
				// Each fix call gets only the queues that share one task list. For example, queues
				// 5, 7 and 9 sharing task list 12 go in one call, and queues 3 and 4 sharing task
				// list 20 go in another. When nothing is found, no fix call is made.
				foreach (var queuesForTaskList in queues.GroupBy(o => o.defsystemwork))
					_dataAccess.FixSharedSystemWorkByQueues(queuesForTaskList.Select(o => o));
			}

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes system tasks that do not have the corresponding flag set
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixSystemWorkWithWrongFlag(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Each row is a task list used as system work without the matching task list flag.
			var taskLists = _dataAccess.GetSystemWorkWithWrongFlag(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedTaskLists = taskLists.Select(o => new ItemIdAndName(o.tasklistnum, string.Empty, ItemKind.TaskList));

			_reportGenerator.AddPreDefinedTasksNotHavingCorrespondingFlagSet(taskLists.Select(o => o.tasklistnum).Distinct());

			// The whole result, even when empty, is passed to the fix in one call.
			if (!findOnly)
				_dataAccess.FixSystemWorkWithWrongFlag(taskLists);

			return new HashSet<ItemIdAndName>(repairedTaskLists);
		}

		/// <summary>
		/// Fixes system tasks that do not have the correct scope
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixSystemWorkWithWrongScope(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Rows are queues, but the returned and reported ids are the system work task lists
			// with the wrong scope, so the items are tagged as TaskList, not Queue.
			var queues = _dataAccess.GetSystemWorkWithInvalidScope(lifeCycleIds);

			// Two queues pointing at the same task list produce equal ids here. The HashSet keeps
			// one of them as far as ItemIdAndName equality allows.
			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.defsystemwork, string.Empty, ItemKind.TaskList));

			_reportGenerator.AddPreDefinedTasksHavingWrongScopes(queues.Select(o => o.defsystemwork).Distinct());

			if (!findOnly)
				_dataAccess.FixSystemWorkWithInvalidScope(queues);

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes user tasks that are shared by multiple queues
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixUserWorkSharedByMultipleQueues(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Same shape as the system work check, keyed on the user work task list.
			var queues = _dataAccess.GetQueuesThatShareUserWork(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.statenum, string.Empty, ItemKind.Queue));

			_reportGenerator.AddPreDefinedTasksUsedInMultipleQueues(queues.Select(o => o.defuserwork).Distinct());

			if (!findOnly)
			{
				// Grouping by the user work task list keeps each fix call limited to the queues
				// sharing one list.
				foreach (var queuesForTaskList in queues.GroupBy(o => o.defuserwork))
					_dataAccess.FixSharedUserWorkByQueues(queuesForTaskList.Select(o => o));
			}

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes user tasks that do not have the corresponding flag set
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixUserWorkWithWrongFlag(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Each row is a task list used as user work without the matching flag.
			var taskLists = _dataAccess.GetUserWorkWithWrongFlag(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedTaskLists = taskLists.Select(o => new ItemIdAndName(o.tasklistnum, string.Empty, ItemKind.TaskList));

			_reportGenerator.AddPreDefinedTasksNotHavingCorrespondingFlagSet(taskLists.Select(o => o.tasklistnum).Distinct());

			if (!findOnly)
				_dataAccess.FixUserWorkWithWrongFlag(taskLists);

			return new HashSet<ItemIdAndName>(repairedTaskLists);
		}

		/// <summary>
		/// Fixes user tasks that do not have the correct scope
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixUserWorkWithWrongScope(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Rows are queues. The reported ids are their user work task lists, tagged as
			// TaskList.
			var queues = _dataAccess.GetUserWorkWithInvalidScope(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.defuserwork, string.Empty, ItemKind.TaskList));

			_reportGenerator.AddPreDefinedTasksHavingWrongScopes(queues.Select(o => o.defuserwork).Distinct());

			if (!findOnly)
				_dataAccess.FixUserWorkWithInvalidScope(queues);

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes load balancing tasks that are shared by multiple queues
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixLoadBalancingWorkSharedByMultipleQueues(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Same shape as the system work check, keyed on the load balancing task list.
			var queues = _dataAccess.GetQueuesThatShareLoadBalancingWork(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.statenum, string.Empty, ItemKind.Queue));

			_reportGenerator.AddPreDefinedTasksUsedInMultipleQueues(queues.Select(o => o.loadbalancingwork).Distinct());

			if (!findOnly)
			{
				// One fix call is made for each shared load balancing task list.
				foreach (var queuesForTaskList in queues.GroupBy(o => o.loadbalancingwork))
					_dataAccess.FixSharedLoadBalancingWorkByQueues(queuesForTaskList.Select(o => o));
			}

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes load balancing tasks that do not have the corresponding flag set
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixLoadBalancingWorkWithWrongFlag(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Each row is a task list used as load balancing work without the matching flag.
			var taskLists = _dataAccess.GetLoadBalancingWorkWithWrongFlag(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedTaskLists = taskLists.Select(o => new ItemIdAndName(o.tasklistnum, string.Empty, ItemKind.TaskList));

			_reportGenerator.AddPreDefinedTasksNotHavingCorrespondingFlagSet(taskLists.Select(o => o.tasklistnum).Distinct());

			if (!findOnly)
				_dataAccess.FixLoadBalancingWorkWithWrongFlag(taskLists);

			return new HashSet<ItemIdAndName>(repairedTaskLists);
		}

		/// <summary>
		/// Fixes load balancing tasks that do not have the correct scope
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixLoadBalancingWorkWithWrongScope(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Rows are queues. The reported ids are their load balancing task lists, tagged as
			// TaskList.
			var queues = _dataAccess.GetLoadBalancingWorkWithInvalidScope(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.loadbalancingwork, string.Empty, ItemKind.TaskList));

			_reportGenerator.AddPreDefinedTasksHavingWrongScopes(queues.Select(o => o.loadbalancingwork).Distinct());

			if (!findOnly)
				_dataAccess.FixLoadBalancingWorkWithInvalidScope(queues);

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes queues that are configured to use the same predefined task as both system and user work
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixQueueThatUsesTaskListAsBothSystemWorkAndUserWork(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Each row is a queue whose system work and user work point at the same task list.
			// Here the queue itself is reported, not the task list.
			var queues = _dataAccess.GetQueuesThatUseTaskListAsBothSystemWorkAndUserWork(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.statenum, string.Empty, ItemKind.Queue));

			// Distinct keeps a queue from being listed twice in the report if it is returned in
			// more than one row.
			_reportGenerator.AddQueuesHavingSameTaskAsPredefinedTasks(queues.Select(o => o.statenum).Distinct());

			if (!findOnly)
				_dataAccess.FixQueuesThatUseTaskListAsBothSystemWorkAndUserWork(queues);

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes queues that are configured to use the same predefined task as both system and load balancing work
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixQueueThatUsesTaskListAsBothSystemWorkAndLoadBalancingWork(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Each row is a queue whose system work and load balancing work point at the same task
			// list.
			var queues = _dataAccess.GetQueuesThatUseTaskListAsBothSystemWorkAndLoadBalancingWork(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.statenum, string.Empty, ItemKind.Queue));

			_reportGenerator.AddQueuesHavingSameTaskAsPredefinedTasks(queues.Select(o => o.statenum).Distinct());

			if (!findOnly)
				_dataAccess.FixQueuesThatUseTaskListAsBothSystemWorkAndLoadBalancingWork(queues);

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes queues that are configured to use the same predefined task as both user and load balancing work
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixQueueThatUsesTaskListAsBothUserWorkAndLoadBalancingWork(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Each row is a queue whose user work and load balancing work point at the same task
			// list.
			var queues = _dataAccess.GetQueuesThatUseTaskListAsBothUserWorkAndLoadBalancingWork(lifeCycleIds);

			IEnumerable<ItemIdAndName> repairedQueues = queues.Select(o => new ItemIdAndName(o.statenum, string.Empty, ItemKind.Queue));

			_reportGenerator.AddQueuesHavingSameTaskAsPredefinedTasks(queues.Select(o => o.statenum).Distinct());

			if (!findOnly)
				_dataAccess.FixQueuesThatUseTaskListAsBothUserWorkAndLoadBalancingWork(queues);

			return new HashSet<ItemIdAndName>(repairedQueues);
		}

		/// <summary>
		/// Fixes ad hoc tasks that are used as system work
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixAdHocTaskUsedAsSystemWork(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Rows are pairs, and the second element holds the ad hoc task list.
			var adhocTasks = _dataAccess.GetAdHocTaskUsedAsSystemWork(lifeCycleIds);

			// This is materialised with ToArray before the repair step, so the returned ids
			// reflect the rows as they were read.
			ItemIdAndName[] repairedAdhocTasks = adhocTasks.Select(o => new ItemIdAndName(o.Item2.tasklistnum, string.Empty, ItemKind.TaskList)).ToArray();

			_reportGenerator.AddAdHocTasksUsedAsPreDefinedTasks(adhocTasks.Select(o => o.Item2.tasklistnum).Distinct());

			// The fix receives the full pairs, not just the task list ids.
			if (!findOnly)
				_dataAccess.FixAdHocTaskUsedAsSystemWork(adhocTasks);

			return new HashSet<ItemIdAndName>(repairedAdhocTasks);
		}

		/// <summary>
		/// Fixes ad hoc tasks that are used as user work
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixAdHocTaskUsedAsUserWork(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Rows are pairs, and the second element holds the ad hoc task list used as user work.
			var adhocTasks = _dataAccess.GetAdHocTaskUsedAsUserWork(lifeCycleIds);

			ItemIdAndName[] repairedAdhocTasks = adhocTasks.Select(o => new ItemIdAndName(o.Item2.tasklistnum, string.Empty, ItemKind.TaskList)).ToArray();

			_reportGenerator.AddAdHocTasksUsedAsPreDefinedTasks(adhocTasks.Select(o => o.Item2.tasklistnum).Distinct());

			if (!findOnly)
				_dataAccess.FixAdHocTaskUsedAsUserWork(adhocTasks);

			return new HashSet<ItemIdAndName>(repairedAdhocTasks);
		}

		/// <summary>
		/// Fixes ad hoc tasks that are used as load balancing work
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixAdHocTaskUsedAsLoadBalancingWork(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Rows are pairs, and the second element holds the ad hoc task list used as load
			// balancing work.
			var adhocTasks = _dataAccess.GetAdHocTaskUsedAsLoadBalancingWork(lifeCycleIds);

			ItemIdAndName[] repairedAdhocTasks = adhocTasks.Select(o => new ItemIdAndName(o.Item2.tasklistnum, string.Empty, ItemKind.TaskList)).ToArray();

			_reportGenerator.AddAdHocTasksUsedAsPreDefinedTasks(adhocTasks.Select(o => o.Item2.tasklistnum).Distinct());

			if (!findOnly)
				_dataAccess.FixAdHocTaskUsedAsLoadBalancingWork(adhocTasks);

			return new HashSet<ItemIdAndName>(repairedAdhocTasks);
		}

		/// <summary>
		/// Fixes ad hoc tasks that are used in multiple lifecycles
		/// </summary>
		/// <param name="findOnly">Whether to only report the issues without fixing the issues</param>
		/// <param name="lifeCycleIds">The <see langword="lifecycle"/> ids</param>
		private HashSet<ItemIdAndName> FixAdHocTaskUsedInMultipleScopes(bool findOnly, IEnumerable<long> lifeCycleIds)
		{
			// Rows are pairs of task list rows for an ad hoc task used in more than one lifecycle.
			var adhocTasks = _dataAccess.GetAdHocTaskUsedInMultipleLifeCycles(lifeCycleIds);

			// The returned ids are taken from the first element of each pair.
			ItemIdAndName[] repairedAdhocTasks = adhocTasks.Select(o => new ItemIdAndName(o.Item1.tasklistnum, string.Empty, ItemKind.TaskList)).ToArray();

			// The report ids are taken from the second element of each pair.
			_reportGenerator.AddAdHocTasksUsedInMultipleScopes(adhocTasks.Select(o => o.Item2.tasklistnum).Distinct());

			if (!findOnly)
				_dataAccess.FixAdHocTaskUsedInMultipleLifeCycles(adhocTasks);

			return new HashSet<ItemIdAndName>(repairedAdhocTasks);
		}

		#endregion Implementation
	}
}
