/*
 * Finds every queue, task list, action and rule reachable from one life cycle, and reports loaded
 * items that are not reached as orphans. Analyze creates a one-shot Explorer, which loads all of
 * the life cycle's data up front through the data access interface. It then walks each queue,
 * following default work lists, pre- and post-assignment properties, ad hoc tasks, timers,
 * transitions and events into the shared ExplorerBase walk. Cancellation is checked between data
 * loads and before each queue.
 */
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using Action = FenteLor.action;

namespace Meldanix.Workflow.Cca.SystemIssues.Analyers
{
	internal sealed class LifeCycleAnalyzer
	{
		/// <summary>
		/// Private constructor, so the class is used only through the static Analyze.
		/// </summary>
		private LifeCycleAnalyzer()
		{ }

		/// <summary>
		/// If the life cycle does not exist, LifeCycle is null and every collection comes back
		/// empty.
		/// </summary>
		public static ILifeCycleAnalyzerResults Analyze(ILifeCycleAnalyzerDataAccess dataAccess, long lifeCycleId, System.Threading.CancellationToken cancellation)
		{
			var explorer = new Explorer(dataAccess);
			explorer.ExploreLifeCycle(lifeCycleId, cancellation);

			return new LifeCycleAnalyzerResults
			{
				LifeCycle = explorer.LifeCycle,
				Queues = explorer.Queues.Values,
				TaskLists = explorer.Tasklists.Values,
				Actions = explorer.Actions.Values,
				Rules = explorer.Rules.Values,
				OrphanTaskLists = explorer.OrphanTaskLists.Values,
				OrphanActions = explorer.OrphanActions.Values,
				OrphanRules = explorer.OrphanRules.Values
			};
		}

		/// <summary>
		/// Extends the shared snapshot with life-cycle-specific rows. Each dictionary is loaded
		/// once by GetLifeCycleData.
		/// </summary>
		private class DatabaseData : ExplorerBase.DatabaseDataBase
		{
			public lifecycle LifeCycle { get; set; }

			public IReadOnlyDictionary<long, lcstate> Queues { get; set; }

			public IReadOnlyDictionary<long, lcstateprops[]> QueueProperties { get; set; }

			public IReadOnlyDictionary<long, tasklistprops[]> TaskListProperties { get; set; }

			public IReadOnlyDictionary<long, lctransition> Transitions { get; set; }

			public IReadOnlyDictionary<long, lctimer> Timers { get; set; }

			public IReadOnlyDictionary<long, lcstatextasklist[]> AdhocTasks { get; set; }

			public IReadOnlyDictionary<long, wfevent> Events { get; set; }
		}

		private class Explorer : ExplorerBase
		{
			private readonly ILifeCycleAnalyzerDataAccess _dataAccess;
			private DatabaseData _data;
			private IdAndName _lifeCycle;
			private readonly Dictionary<long, IdAndName> _queues = new Dictionary<long, IdAndName>();

			public Explorer(ILifeCycleAnalyzerDataAccess dataAccess)
			{
				_dataAccess = dataAccess;
			}

			public IdAndName LifeCycle => _lifeCycle;
			public IReadOnlyDictionary<long, IdAndName> Queues => _queues;

			public void ExploreLifeCycle(long id, System.Threading.CancellationToken cancellation)
			{
				_data = GetLifeCycleData(_dataAccess, id, cancellation);
				// The other dictionaries stay null when the life cycle is missing, so returning
				// here keeps the walk from touching them.
				if (_data.LifeCycle == null)
					return;

				_lifeCycle = new IdAndName(_data.LifeCycle.lcnum, _data.LifeCycle.lifecyclename);

				foreach (var queue in _data.Queues.Values)
				{
					// Cancellation is checked once per queue, not inside the recursive walk.
					cancellation.ThrowIfCancellationRequested();
					ExploreQueue(queue);
				}

				DetermineOrphanItems(_data);
			}

			/// <summary>
			/// Guarded by statenum like the base walk, so each queue is processed once.
			/// </summary>
			private void ExploreQueue(lcstate queue)
			{
				if (_queues.ContainsKey(queue.statenum))
				{
					return;
				}

				_queues.Add(queue.statenum, new IdAndName(queue.statenum, queue.statename));

				// Each queue has three directly referenced task lists. Unset or unknown ids are
				// skipped by ExploreTaskList.
				ExploreTaskList(_data, queue.defsystemwork);
				ExploreTaskList(_data, queue.defuserwork);
				ExploreTaskList(_data, queue.loadbalancingwork);

				if (_data.QueueProperties.TryGetValue(queue.statenum, out var properties))
				{
					foreach (var queueProperty in properties)
					{
						// Ordinal comparison must match the names passed to GetQueueProperties
						// when loading.
						if (string.Equals(queueProperty.propertyname, "PreAssignmentWorkTaskListID", StringComparison.Ordinal)
							|| string.Equals(queueProperty.propertyname, "PostAssignmentWorkTaskListID", StringComparison.Ordinal))
						{
							// Values that are not numeric are skipped rather than failing the
							// analysis.
							if (long.TryParse(queueProperty.propertyvalue, out var tasklistId))
							{
								ExploreTaskList(_data, tasklistId);
							}
						}
					}
				}

				if (_data.AdhocTasks.TryGetValue(queue.statenum, out var adhocTaskLists))
				{
					foreach (var adhocTask in adhocTaskLists)
					{
						ExploreAdHocTask(adhocTask);
					}
				}

				// Timers, transitions and events are not filtered by queue, so they are revisited
				// for every queue. The reached-item checks make repeat visits add nothing, but
				// with no queues none of them is explored.
				foreach (var timer in _data.Timers.Values)
				{
					ExploreTimer(timer);
				}

				foreach (var transition in _data.Transitions.Values)
				{
					ExploreTransition(transition);
				}

				foreach (var evt in _data.Events.Values)
				{
					ExploreEvent(evt);
				}
			}

			/// <summary>
			/// Beyond the ad hoc task list itself, its FilterRule properties name rules that are
			/// reached too.
			/// </summary>
			private void ExploreAdHocTask(lcstatextasklist adhoc)
			{
				ExploreTaskList(_data, adhoc.tasklistnum);

				if (_data.TaskListProperties.TryGetValue(adhoc.tasklistnum, out var properties))
				{
					foreach (var filterRuleListProperty in properties.Where(o => string.Equals(o.propertyname, "FilterRule", StringComparison.Ordinal)))
					{
						if (long.TryParse(filterRuleListProperty.propertyvalue, out var ruleId))
						{
							ExploreRule(_data, ruleId);
						}
					}
				}
			}

			private void ExploreTimer(lctimer timer)
			{
				ExploreTaskList(_data, timer.actionnum);
			}

			private void ExploreTransition(lctransition transition)
			{
				ExploreTaskList(_data, transition.preactionlistnum);
				ExploreTaskList(_data, transition.postactionlistnum);
				ExploreRule(_data, transition.rulelistnum);
			}

			private void ExploreEvent(wfevent evt)
			{
				ExploreTaskList(_data, evt.tasklistnum);
			}

			/// <summary>
			/// Loads all data for the life cycle, or only the LifeCycle row if none exists. The
			/// property queries request just the names the walk inspects.
			/// </summary>
			private static DatabaseData GetLifeCycleData(ILifeCycleAnalyzerDataAccess dataAccess, long id, System.Threading.CancellationToken cancellation)
			{
				var result = new DatabaseData();
				result.LifeCycle = dataAccess.GetLifeCycle(id);
				if (result.LifeCycle != null)
				{
					result.Queues = dataAccess.GetQueues(id);
					result.QueueProperties = dataAccess.GetQueueProperties(id, new[] { "PreAssignmentWorkTaskListID", "PostAssignmentWorkTaskListID" });
					result.TaskLists = dataAccess.GetTaskLists(id);
					cancellation.ThrowIfCancellationRequested();
					result.Actions = dataAccess.GetActions(id);
					cancellation.ThrowIfCancellationRequested();
					result.Rules = dataAccess.GetRules(id);
					cancellation.ThrowIfCancellationRequested();
					result.TaskListLinks = dataAccess.GetTaskListLinks(id);
					cancellation.ThrowIfCancellationRequested();
					result.TaskListProperties = dataAccess.GetTaskListProperties(id, new[] { "FilterRule" });
					result.Transitions = dataAccess.GetTransitions(id);
					result.Timers = dataAccess.GetTimers(id);
					result.Events = dataAccess.GetEvents(id);
					result.AdhocTasks = dataAccess.GetAdHocTaskLists(id);
					cancellation.ThrowIfCancellationRequested();
				}
				return result;
			}
		}
	}
}
