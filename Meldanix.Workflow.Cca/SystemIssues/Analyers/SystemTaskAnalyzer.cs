/*
 * Finds every task list, action and rule reachable from one system task, and reports loaded items
 * that are not reached as orphans. Analyze builds a one-shot Explorer, which loads the task and
 * its scope's items by task id, walks from the task itself, and then computes orphans.
 * Cancellation is checked between data loads.
 */
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using System;
using Action = FenteLor.action;

namespace Meldanix.Workflow.Cca.SystemIssues.Analyers
{
	internal sealed class SystemTaskAnalyzer
	{
		private SystemTaskAnalyzer()
		{ }

		/// <summary>
		/// An unknown task id yields a result with a null SystemTask and empty collections.
		/// </summary>
		public static ISystemTaskAnalyzerResults Analyze(ISystemTaskAnalyzerDataAccess dataAccess, long systemTaskId, System.Threading.CancellationToken cancellation)
		{
			var explorer = new Explorer(dataAccess);
			explorer.ExploreSystemTask(systemTaskId, cancellation);

			return new SystemTaskAnalyzerResults
			{
				SystemTask = explorer.SystemTask,
				TaskLists = explorer.Tasklists.Values,
				Actions = explorer.Actions.Values,
				Rules = explorer.Rules.Values,
				OrphanActions = explorer.OrphanActions.Values,
				OrphanRules = explorer.OrphanRules.Values,
				OrphanTaskLists = explorer.OrphanTaskLists.Values
			};
		}

		private class DatabaseData : ExplorerBase.DatabaseDataBase
		{
			public tasklist SystemTask { get; set; }
		}

		private class Explorer : ExplorerBase
		{
			private readonly ISystemTaskAnalyzerDataAccess _dataAccess;
			private DatabaseData _data;
			private IdAndName _systemTask;

			public Explorer(ISystemTaskAnalyzerDataAccess dataAccess)
			{
				_dataAccess = dataAccess;
			}

			public IdAndName SystemTask => _systemTask;

			public void ExploreSystemTask(long systemTaskId, System.Threading.CancellationToken cancellation)
			{
				_data = GetSystemTaskData(systemTaskId, cancellation);
				if (_data.SystemTask == null)
					return;

				_systemTask = new IdAndName(_data.SystemTask.tasklistnum, _data.SystemTask.tasklistname);
				// Passes the entity rather than its id, so the system task is recorded in
				// TaskLists even if GetTaskLists did not return it, and so it is never reported as
				// an orphan.
				ExploreTaskList(_data, _data.SystemTask);

				DetermineOrphanItems(_data);
			}

			/// <summary>
			/// The system task row is fetched first, and the other queries run only when it exists.
			/// </summary>
			private DatabaseData GetSystemTaskData(long systemTaskId, System.Threading.CancellationToken cancellation)
			{
				var result = new DatabaseData();
				result.SystemTask = _dataAccess.GetSystemTask(systemTaskId);
				if (result.SystemTask != null)
				{
					result.TaskLists = _dataAccess.GetTaskLists(systemTaskId);
					cancellation.ThrowIfCancellationRequested();
					result.TaskListLinks = _dataAccess.GetTaskListLinks(systemTaskId);
					cancellation.ThrowIfCancellationRequested();
					result.Actions = _dataAccess.GetActions(systemTaskId);
					cancellation.ThrowIfCancellationRequested();
					result.Rules = _dataAccess.GetRules(systemTaskId);
					cancellation.ThrowIfCancellationRequested();
				}
				return result;
			}
		}
	}
}
