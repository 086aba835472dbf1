/*
 * Walks the reference graph of workflow items, from task lists to the rules, actions and nested
 * task lists they point to. The walk records every reached item by id and then treats loaded items
 * that were never reached as orphans. Derived explorers load a DatabaseDataBase snapshot, call
 * ExploreTaskList or ExploreRule from their root items, and then call DetermineOrphanItems. All
 * lookups run against the in-memory dictionaries, with no database access during the walk.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Workflow.Cca.Data.Flags;

namespace Meldanix.Workflow.Cca.SystemIssues.Analyers
{
	using Action = FenteLor.action;
	using TaskList = FenteLor.tasklist;
	using TaskListXTask = FenteLor.tasklistxtask;
	using Rule = FenteLor.ruletable;

	/// <summary>
	/// State accumulates across calls, so each instance serves one analysis.
	/// </summary>
	internal abstract class ExplorerBase
	{
		/// <summary>
		/// Reached items keyed by id. Each entry is added before the item's references are
		/// followed, so cycles terminate.
		/// </summary>
		private readonly Dictionary<long, IdAndName> _taskLists = new Dictionary<long, IdAndName>();
		private readonly Dictionary<long, IdAndName> _actions = new Dictionary<long, IdAndName>();
		private readonly Dictionary<long, IdAndName> _rules = new Dictionary<long, IdAndName>();

		/// <summary>
		/// Not readonly, because DetermineOrphanItems replaces these dictionaries wholesale.
		/// </summary>
		private Dictionary<long, IdAndName> _orphanTaskLists = new Dictionary<long, IdAndName>();
		private Dictionary<long, IdAndName> _orphanActions = new Dictionary<long, IdAndName>();
		private Dictionary<long, IdAndName> _orphanRules = new Dictionary<long, IdAndName>();

		public IReadOnlyDictionary<long, IdAndName> Tasklists => _taskLists;

		public IReadOnlyDictionary<long, IdAndName> Actions => _actions;

		public IReadOnlyDictionary<long, IdAndName> Rules => _rules;

		public IReadOnlyDictionary<long, IdAndName> OrphanTaskLists => _orphanTaskLists;

		public IReadOnlyDictionary<long, IdAndName> OrphanActions => _orphanActions;

		public IReadOnlyDictionary<long, IdAndName> OrphanRules => _orphanRules;

		/// <summary>
		/// Must run after all exploration, because it reads the reached sets. Example: if
		/// data.TaskLists has ids {1,2,3} and ids 1 and 3 were reached, OrphanTaskLists becomes
		/// {2}.
		/// </summary>
		protected void DetermineOrphanItems(DatabaseDataBase data)
		{
			_orphanTaskLists = data.TaskLists.Keys.Except(_taskLists.Keys)
				.Select(o => new IdAndName(data.TaskLists[o].tasklistnum, data.TaskLists[o].tasklistname))
				.ToDictionary(o => o.Id, o => o);

			_orphanActions = data.Actions.Keys.Except(_actions.Keys)
				.Select(o => new IdAndName(data.Actions[o].actionnum, data.Actions[o].actionname))
				.ToDictionary(o => o.Id, o => o);

			_orphanRules = data.Rules.Keys.Except(_rules.Keys)
				.Select(o => new IdAndName(data.Rules[o].rulenum, data.Rules[o].rulename))
				.ToDictionary(o => o.Id, o => o);
		}

		/// <summary>
		/// Ids absent from the loaded data, such as an unset reference, are ignored silently.
		/// </summary>
		protected void ExploreTaskList(DatabaseDataBase data, long id)
		{
			if (data.TaskLists.TryGetValue(id, out var tasklist))
			{
				ExploreTaskList(data, tasklist);
			}
		}

		/// <summary>
		/// This overload accepts an entity directly, so a root task list is recorded even when it
		/// is not in data.TaskLists.
		/// </summary>
		protected void ExploreTaskList(DatabaseDataBase data, TaskList tasklist)
		{
			if (_taskLists.ContainsKey(tasklist.tasklistnum))
			{
				return;
			}

			_taskLists.Add(tasklist.tasklistnum, new IdAndName(tasklist.tasklistnum, tasklist.tasklistname));

			if (data.TaskListLinks.TryGetValue(tasklist.tasklistnum, out var taskListLinks))
			{
				foreach (var link in taskListLinks)
				{
					// The list subtask type is stored in the flag's column
					var subTaskType = (TaskListxTaskFlags)(link.flags & 0x3);
					// Only the low two bits of flags are used, so a flags value of 7 yields 3.
					// Values outside the three handled cases are skipped.
					switch (subTaskType)
					{
						case TaskListxTaskFlags.SUBTASK_RULE:
							ExploreRule(data, link.tasknum);
							break;
						case TaskListxTaskFlags.SUBTASK_ACTION:
							ExploreAction(data, link.tasknum);
							break;
						case TaskListxTaskFlags.SUBTASK_TASK:
							ExploreTaskList(data, link.tasknum);
							break;
					}
				}
			}
		}

		/// <summary>
		/// Like the task list overload, unknown action ids are ignored.
		/// </summary>
		private void ExploreAction(DatabaseDataBase data, long id)
		{
			if (data.Actions.TryGetValue(id, out var action))
			{
				ExploreAction(data, action);
			}
		}

		private void ExploreAction(DatabaseDataBase data, Action action)
		{
			if (_actions.ContainsKey(action.actionnum))
			{
				return;
			}

			_actions.Add(action.actionnum, new IdAndName(action.actionnum, action.actionname));

			// Each action follows its single rule reference.
			ExploreRule(data, action.rulenum);
		}

		/// <summary>
		/// Protected, so derived explorers can start a walk from a rule id, as filter rules and
		/// transitions do.
		/// </summary>
		protected void ExploreRule(DatabaseDataBase data, long id)
		{
			if (data.Rules.TryGetValue(id, out var rule))
			{
				ExploreRule(data, rule);
			}
		}

		private void ExploreRule(DatabaseDataBase data, Rule rule)
		{
			if (_rules.ContainsKey(rule.rulenum))
			{
				return;
			}

			_rules.Add(rule.rulenum, new IdAndName(rule.rulenum, rule.rulename));

			// A rule leads to both its success and failure task lists, and either may lead back
			// into the graph.
			ExploreTaskList(data, rule.succactionlistnum);
			ExploreTaskList(data, rule.failactionlistnum);
		}

		/// <summary>
		/// Snapshot of the scope's items keyed by id. TaskListLinks maps a task list id to its link
		/// rows.
		/// </summary>
		public class DatabaseDataBase
		{
			public IReadOnlyDictionary<long, TaskList> TaskLists { get; set; }

			public IReadOnlyDictionary<long, TaskListXTask[]> TaskListLinks { get; set; }

			public IReadOnlyDictionary<long, Action> Actions { get; set; }

			public IReadOnlyDictionary<long, Rule> Rules { get; set; }
		}
	}
}
