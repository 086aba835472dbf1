/*
 * Finds every task list, action and rule reachable from one system event's task list, and reports
 * the event's loaded items that are not reached as orphans. Analyze builds a one-shot Explorer,
 * which loads the event and its scope's items by event id, walks from the event's task list, and
 * then computes orphans. Cancellation is checked between data loads.
 */
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using System;
using Action = FenteLor.action;

namespace Meldanix.Workflow.Cca.SystemIssues.Analyers
{
	internal sealed class SystemEventAnalyzer
	{
		private SystemEventAnalyzer()
		{ }

		/// <summary>
		/// An unknown event id yields a result with a null SystemEvent and empty collections.
		/// </summary>
		public static ISystemEventAnalyzerResults Analyze(ISystemEventAnalyzerDataAccess dataAccess, long systemEventId, System.Threading.CancellationToken cancellation)
		{
			var explorer = new Explorer(dataAccess);
			explorer.ExploreSystemEvent(systemEventId, cancellation);

			return new SystemEventAnalyzerResults
			{
				SystemEvent = explorer.SystemEvent,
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
			public wfevent SystemEvent { get; set; }
		}

		private class Explorer : ExplorerBase
		{
			private readonly ISystemEventAnalyzerDataAccess _dataAccess;
			private DatabaseData _data;
			private IdAndName _systemEvent;

			public Explorer(ISystemEventAnalyzerDataAccess dataAccess)
			{
				_dataAccess = dataAccess;
			}

			public IdAndName SystemEvent => _systemEvent;

			public void ExploreSystemEvent(long systemEventId, System.Threading.CancellationToken cancellation)
			{
				_data = GetSystemEventData(systemEventId, cancellation);
				// The remaining data was not loaded, so the walk cannot run.
				if (_data.SystemEvent == null)
					return;

				_systemEvent = new IdAndName(_data.SystemEvent.wfeventnum, _data.SystemEvent.wfeventname);
				// The walk starts from the event's single task list id, and every other item is
				// reached from there.
				ExploreTaskList(_data, _data.SystemEvent.tasklistnum);

				DetermineOrphanItems(_data);
			}

			/// <summary>
			/// Every query is scoped by the system event id. The event row is fetched first, so a
			/// missing event costs one call.
			/// </summary>
			private DatabaseData GetSystemEventData(long systemEventId, System.Threading.CancellationToken cancellation)
			{
				var result = new DatabaseData();
				result.SystemEvent = _dataAccess.GetSystemEvent(systemEventId);
				if (result.SystemEvent != null)
				{
					result.TaskLists = _dataAccess.GetTaskLists(systemEventId);
					cancellation.ThrowIfCancellationRequested();
					result.TaskListLinks = _dataAccess.GetTaskListLinks(systemEventId);
					cancellation.ThrowIfCancellationRequested();
					result.Actions = _dataAccess.GetActions(systemEventId);
					cancellation.ThrowIfCancellationRequested();
					result.Rules = _dataAccess.GetRules(systemEventId);
					cancellation.ThrowIfCancellationRequested();
				}
				return result;
			}
		}
	}
}
