/*
 * Splits actions, rules and task lists that several systems or events share into per-owner copies,
 * then repairs references, deletes orphans and sets sub-scopes. Run drives the pass. A collector
 * chosen by the subclass gathers ownership data once. The three deshare steps duplicate shared
 * items and fill one dictionary of old-to-new ids per owner. UpdateRefs rewrites links from that
 * dictionary, and the later steps work from the same collected results. Subclasses supply the
 * collector, the task-list link source and the two kind tags; progress reporting is optional
 * throughout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.Migrations.Scope
{
	internal abstract class ScopeMigrationBase : IScopeMigration
	{
		/// <summary>
		/// These are values of tasklistxtask.flags that say what a task-list link points at: a
		/// rule, an action or another task list. UpdateRefs matches a link by its tasknum together
		/// with one of these values.
		/// </summary>
		private const long TaskListLinkRule = 1L;
		private const long TaskListLinkAction = 2L;
		private const long TaskListLinkTaskList = 3L;

		/// <summary>
		/// This field is used for detection, duplication, reference rewrites and sub-scope updates.
		/// The other three data-access fields are only passed to the static Delete calls for
		/// orphans.
		/// </summary>
		private readonly IScopeMigrationDataAccess _dataAccess;
		private readonly IActionDataAccess _actionDataAccess;
		private readonly IRuleDataAccess _ruleDataAccess;
		private readonly ITaskListDataAccess _taskListDataAccess;
		private readonly IScopeMigrationReportGenerator _reportGenerator;

		/// <summary>
		/// MigrationKind tags report entries, while ProgressMigrationKind tags progress messages.
		/// </summary>
		protected abstract ScopeMigrationKind MigrationKind { get; }
		protected abstract ScopeMigrationsProgressInfo.MigrationKind ProgressMigrationKind { get; }

		protected ScopeMigrationBase(
			IScopeMigrationDataAccess dataAccess,
			IActionDataAccess actionDataAccess,
			IRuleDataAccess ruleDataAccess,
			ITaskListDataAccess taskListDataAccess,
			IScopeMigrationReportGenerator reportGenerator)
		{
			_dataAccess = dataAccess;
			_actionDataAccess = actionDataAccess;
			_ruleDataAccess = ruleDataAccess;
			_taskListDataAccess = taskListDataAccess;
			_reportGenerator = reportGenerator;
		}

		/// <summary>
		/// Returns true when the data access reports items to migrate; Run does not check this
		/// itself.
		/// </summary>
		public bool DatabaseRequiresMigration()
		{
			return _dataAccess.HasItemsToMigrate();
		}

		/// <summary>
		/// The order matters. Task lists are deshared first, and every copy is made before
		/// UpdateRefs, so the per-owner maps are complete and the in-memory owner state already
		/// holds the new ids when references are rewritten. Orphans are deleted and sub-scopes set
		/// only after that. A null progress only disables reporting.
		/// </summary>
		public void Run(IProgress<ScopeMigrationsProgressInfo> progress)
		{
			progress?.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.CollectingInformation });
			var info = CreateCollector().Run();
			// Keyed by the owning system or event id. The three deshare steps fill it and
			// UpdateRefs reads it.
			Dictionary<long, RefsToUpdate> sysTaskEventToRefsToUpdate = new();
			DeshareTaskLists(info, sysTaskEventToRefsToUpdate, progress);
			DeshareActions(info, sysTaskEventToRefsToUpdate, progress);
			DeshareRules(info, sysTaskEventToRefsToUpdate, progress);
			UpdateRefs(info, sysTaskEventToRefsToUpdate, progress);
			DeleteOrphanActions(info, progress);
			DeleteOrphanRules(info, progress);
			DeleteOrphanTaskLists(info, progress);
			UpdateSubScopes(info, progress);
		}

		protected abstract InfoCollectorBase CreateCollector();

		private void DeshareTaskLists(
			InfoCollectorResults info,
			Dictionary<long, RefsToUpdate> sysTaskOrEventIdToRefsToUpdate,
			IProgress<ScopeMigrationsProgressInfo> progress)
		{
			// The state lambda swaps the dictionary entry from the old key to the new tasklistnum;
			// Add throws if that id is already a key.
			DeshareTask(info.SharedTaskLists,
						(long oldId, long toSysTaskOrEventId) => { return _dataAccess.DuplicateTaskList(oldId, toSysTaskOrEventId); },
						(IItemTaskItems items, long oldId, tasklist dbTaskList) => { items.TaskLists.Remove(oldId); items.TaskLists.Add(dbTaskList.tasklistnum, dbTaskList); },
						(RefsToUpdate refsToUpdate, long oldId, tasklist dbTaskList) => { refsToUpdate.OldToNewTaskListIds.Add(oldId, dbTaskList.tasklistnum); },
						info,
						sysTaskOrEventIdToRefsToUpdate,
						(current, total) => progress?.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.DesharingTaskLists, Current = current, Total = total }));
		}

		private void DeshareActions(
			InfoCollectorResults info,
			Dictionary<long, RefsToUpdate> sysTaskOrEventIdToRefsToUpdate,
			IProgress<ScopeMigrationsProgressInfo> progress)
		{
			DeshareTask(info.SharedActions,
						(long oldId, long toSysTaskOrEventId) => { return _dataAccess.DuplicateAction(oldId, toSysTaskOrEventId); },
						(IItemTaskItems items, long oldId, action dbAction) => { items.Actions.Remove(oldId); items.Actions.Add(dbAction.actionnum, dbAction); },
						(RefsToUpdate refsToUpdate, long oldId, action dbAction) => { refsToUpdate.OldToNewActionIds.Add(oldId, dbAction.actionnum); },
						info,
						sysTaskOrEventIdToRefsToUpdate,
						(current, total) => progress?.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.DesharingActions, Current = current, Total = total }));
		}

		private void DeshareRules(
			InfoCollectorResults info,
			Dictionary<long, RefsToUpdate> sysTaskOrEventIdToRefsToUpdate,
			IProgress<ScopeMigrationsProgressInfo> progress)
		{
			DeshareTask(info.SharedRules,
						(long oldId, long toSysTaskOrEventId) => { return _dataAccess.DuplicateRule(oldId, toSysTaskOrEventId); },
						(IItemTaskItems items, long oldId, ruletable dbRule) => { items.Rules.Remove(oldId); items.Rules.Add(dbRule.rulenum, dbRule); },
						(RefsToUpdate refsToUpdate, long oldId, ruletable dbRule) => { refsToUpdate.OldToNewRuleIds.Add(oldId, dbRule.rulenum); },
						info,
						sysTaskOrEventIdToRefsToUpdate,
						(current, total) => progress?.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.DesharingRules, Current = current, Total = total }));
		}

		/// <summary>
		/// Each input key is a shared item id, and its value is the set of owners using it. The
		/// owner enumerated first keeps the original, and every other owner gets a copy from
		/// fnDuplicateTask; that owner's collected state is switched to the new id and the
		/// old-to-new pair is recorded. Example: item 7 shared by owners 10, 20 and 30, with 10
		/// first, gives two copies. Total is 3; current goes to 1 for the item, then to 2 and 3
		/// with a report after each copy.
		/// </summary>
		private void DeshareTask<Tdataobject>(Dictionary<long, HashSet<long>> sharedTaskIdInSysTaskOrEventIds,
			Func<long, long, Tdataobject> fnDuplicateTask,
			Action<IItemTaskItems, long, Tdataobject> fnUpdateState,
			Action<RefsToUpdate, long, Tdataobject> fnUpdateRefsToUpdate,
			InfoCollectorResults info,
			Dictionary<long, RefsToUpdate> sysTaskOrEventIdToRefsToUpdate,
			Action<int, int> fnProgress) where Tdataobject : DataObject
		{
			var current = 0;
			// Counts every owner, including the one that keeps the original, which is why current
			// is also bumped once per item outside the inner loop.
			var total = sharedTaskIdInSysTaskOrEventIds.Sum(o => o.Value.Count());
			foreach (var sharedTask in sharedTaskIdInSysTaskOrEventIds)
			{
				var oldId = sharedTask.Key;
				var toSysTaskOrEventIds = sharedTask.Value.ToArray();

				current++;
				// Starts at 1 to leave the original with the first owner; a set with a single
				// owner yields no copy.
				for (var i = 1; i < toSysTaskOrEventIds.Length; i++)
				{
					var toSysTaskOrEventId = toSysTaskOrEventIds[i];
					var dbTask = fnDuplicateTask(oldId, toSysTaskOrEventId);

					// Owners missing from info.Items still get a copy and a refs entry; only their
					// in-memory state is not switched.
					if (info.Items.TryGetValue(toSysTaskOrEventId, out var sysState))
					{
						fnUpdateState(sysState, oldId, dbTask);
					}

					RefsToUpdate refsToUpdate = GetRefsToUpdate(sysTaskOrEventIdToRefsToUpdate, toSysTaskOrEventId);
					fnUpdateRefsToUpdate(refsToUpdate, oldId, dbTask);

					current++;
					fnProgress(current, total);
				}
			}
		}

		/// <summary>
		/// Returns the owner's RefsToUpdate, creating and storing an empty one on first use so that
		/// later item kinds add to the same object.
		/// </summary>
		private static RefsToUpdate GetRefsToUpdate(Dictionary<long, RefsToUpdate> sysTaskOrEventIdToRefsToUpdate, long sysTaskOrEventId)
		{
			if (!sysTaskOrEventIdToRefsToUpdate.TryGetValue(sysTaskOrEventId, out var refsToUpdate))
			{
				refsToUpdate = new RefsToUpdate();
				sysTaskOrEventIdToRefsToUpdate[sysTaskOrEventId] = refsToUpdate;
			}
			return refsToUpdate;
		}

		private void UpdateRefs(
			InfoCollectorResults info,
			Dictionary<long, RefsToUpdate> sysTaskOrEventIdToRefsToUpdate,
			IProgress<ScopeMigrationsProgressInfo> progress)
		{
			// Returning here also skips the GetTaskListLinks call and all progress reports.
			if (!sysTaskOrEventIdToRefsToUpdate.Any())
			{
				// Done. There were no new duplicated tasks and we don't need to update any references.
				return;
			}

			var currentCount = 0;
			var totalRecords = sysTaskOrEventIdToRefsToUpdate.Count;
			// Read once, after all copies exist; maps a task list id to its link rows.
			var links = GetTaskListLinks();

			foreach (var item in sysTaskOrEventIdToRefsToUpdate)
			{
				var sysTaskOrEventId = item.Key;
				var refsToUpdate = item.Value;
				if (info.Items.TryGetValue(sysTaskOrEventId, out var sysState))
				{
					// Walks the owner's task lists, which after desharing include its copies. Each
					// link whose target was copied for this owner is rewritten, and the flags
					// check keeps an action id from being taken for a rule or task list with the
					// same number.
					foreach (var taskListNum in sysState.TaskLists.Select(o => o.Key))
					{
						if (links.TryGetValue(taskListNum, out var xlinks))
						{
							foreach (var oldNewActionId in refsToUpdate.OldToNewActionIds)
							{
								var oldId = oldNewActionId.Key;
								var newId = oldNewActionId.Value;
								if (xlinks.Any(o => o.tasknum == oldId && o.flags == TaskListLinkAction))
								{
									_dataAccess.UpdateTaskListActionReference(taskListNum, oldId, newId);
								}
							}
							foreach (var oldNewRuleId in refsToUpdate.OldToNewRuleIds)
							{
								var oldId = oldNewRuleId.Key;
								var newId = oldNewRuleId.Value;
								if (xlinks.Any(o => o.tasknum == oldId && o.flags == TaskListLinkRule))
								{
									_dataAccess.UpdateTaskListRuleReference(taskListNum, oldId, newId);
								}
							}
							foreach (var oldNewTaskListId in refsToUpdate.OldToNewTaskListIds)
							{
								var oldId = oldNewTaskListId.Key;
								var newId = oldNewTaskListId.Value;
								if (xlinks.Any(o => o.tasknum == oldId && o.flags == TaskListLinkTaskList))
								{
									_dataAccess.UpdateTaskListTaskListReference(taskListNum, oldId, newId);
								}
							}
						}
					}
					// An action's rulenum is its pre-action test rule; it is redirected when that
					// rule was copied for this owner.
					foreach (var action in sysState.Actions.Select(o => o.Value))
					{
						foreach (var oldNewRuleId in refsToUpdate.OldToNewRuleIds)
						{
							var oldId = oldNewRuleId.Key;
							var newId = oldNewRuleId.Value;
							if (action.rulenum == oldId)
							{
								_dataAccess.UpdatePreActionTestRuleReference(action.actionnum, oldId, newId);
							}
						}
					}
					// A rule points to one task list on failure and one on success; a single
					// update call with the old and new ids is made when either matches.
					foreach (var rule in sysState.Rules.Select(o => o.Value))
					{
						foreach (var oldNewTaskListId in refsToUpdate.OldToNewTaskListIds)
						{
							var oldId = oldNewTaskListId.Key;
							var newId = oldNewTaskListId.Value;
							if (rule.failactionlistnum == oldId ||
								rule.succactionlistnum == oldId)
							{
								_dataAccess.UpdateRuleOnTrueAndFalseTaskListReference(rule.rulenum, oldId, newId);
							}
						}
					}
				}

				// Counted once per owner in the refs map, including owners not found in
				// info.Items.
				currentCount++;
				if (progress != null)
				{
					progress.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.UpdatingReferences, Current = currentCount, Total = totalRecords });
				}
			}
		}

		/// <summary>
		/// For each owner, picks the actions, rules and task lists whose subscope is still 0, adds
		/// them to the report and sets their sub-scope through data access using the owner id.
		/// Progress is reported before each owner, so Current runs from 0 up to total minus one.
		/// </summary>
		private void UpdateSubScopes(InfoCollectorResults info,
			IProgress<ScopeMigrationsProgressInfo> progress)
		{
			var current = 0;
			var total = info.Items.Count;
			foreach (var item in info.Items)
			{
				progress?.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.UpdatingScopes, Current = current, Total = total });

				var systemOrEvent = new IdAndName(item.Key, item.Value.Name);
				var state = item.Value;

				// Materialized with ToArray so the report and the data-access call get the same
				// items. An owner with none still gets both calls, with empty lists.
				var actions = state.Actions.Values.Where(o => o.subscope == 0L).Select(o => new ItemIdAndName(o.actionnum, o.actionname, ItemKind.Action)).ToArray();
				var rules = state.Rules.Values.Where(o => o.subscope == 0L).Select(o => new ItemIdAndName(o.rulenum, o.rulename, ItemKind.Rule)).ToArray();
				var taskLists = state.TaskLists.Values.Where(o => o.subscope == 0L).Select(o => new ItemIdAndName(o.tasklistnum, o.tasklistname, ItemKind.TaskList)).ToArray();

				UpdateActionSubScopes(systemOrEvent, actions);
				UpdateRuleSubScopes(systemOrEvent, rules);
				UpdateTaskListSubScopes(systemOrEvent, taskLists);
				current++;
			}
		}

		private void UpdateActionSubScopes(IdAndName systemOrEvent, IEnumerable<ItemIdAndName> actions)
		{
			_reportGenerator.AddItemSubScopeUpdated(MigrationKind, systemOrEvent, actions);
			_dataAccess.SetActionsSubScope(systemOrEvent.Id, actions.Select(o => o.Id));
		}

		private void UpdateRuleSubScopes(IdAndName systemOrEvent, IEnumerable<ItemIdAndName> rules)
		{
			_reportGenerator.AddItemSubScopeUpdated(MigrationKind, systemOrEvent, rules);
			_dataAccess.SetRulesSubScope(systemOrEvent.Id, rules.Select(o => o.Id));
		}

		private void UpdateTaskListSubScopes(IdAndName systemOrEvent, IEnumerable<ItemIdAndName> taskLists)
		{
			_reportGenerator.AddItemSubScopeUpdated(MigrationKind, systemOrEvent, taskLists);
			_dataAccess.SetTaskListsSubScope(systemOrEvent.Id, taskLists.Select(o => o.Id));
		}

		/// <summary>
		/// Runs after UpdateRefs. Actions are deleted before rules and task lists, each through the
		/// static Delete of its kind with its own data access.
		/// </summary>
		private void DeleteOrphanActions(InfoCollectorResults results,
			IProgress<ScopeMigrationsProgressInfo> progress)
		{
			DeleteOrphanTasks(results.OrphanActions.Values,
							  (action o) => new ItemIdAndName(o.actionnum, o.actionname, ItemKind.Action),
							  (action o) => Action.Delete(_actionDataAccess, o.actionnum),
							  (current, total) => progress?.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.DeletingOrphanActions, Current = current, Total = total }));
		}

		private void DeleteOrphanRules(InfoCollectorResults results,
			IProgress<ScopeMigrationsProgressInfo> progress)
		{
			DeleteOrphanTasks(results.OrphanRules.Values,
							  (ruletable o) => new ItemIdAndName(o.rulenum, o.rulename, ItemKind.Rule),
							  (ruletable o) => Rule.Delete(_ruleDataAccess, o.rulenum),
							  (current, total) => progress?.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.DeletingOrphanRules, Current = current, Total = total }));
		}

		private void DeleteOrphanTaskLists(InfoCollectorResults results,
			IProgress<ScopeMigrationsProgressInfo> progress)
		{
			DeleteOrphanTasks(results.OrphanTaskLists.Values,
							  (tasklist o) => new ItemIdAndName(o.tasklistnum, o.tasklistname, ItemKind.TaskList),
							  (tasklist o) => TaskList.Delete(_taskListDataAccess, o.tasklistnum),
							  (current, total) => progress?.Report(new ScopeMigrationsProgressInfo { Kind = ProgressMigrationKind, Status = ScopeMigrationsProgressInfo.StatusEnum.DeletingOrphanTaskLists, Current = current, Total = total }));
		}

		/// <summary>
		/// Shared by the three orphan deletions. Each item is first added to the report, then
		/// deleted, then progress reports how many items have been handled so far; an empty input
		/// does nothing.
		/// </summary>
		private void DeleteOrphanTasks<Tdataobject>(IEnumerable<Tdataobject> orphanTasks,
			Func<Tdataobject, ItemIdAndName> fnGetItemIdAndName,
			Action<Tdataobject> fnDelete,
			Action<int, int> fnProgress)
		{
			var upcomeCount = 0;
			var total = orphanTasks.Count();
			foreach (var dataobject in orphanTasks)
			{
				_reportGenerator.AddDeletedOrphanItem(MigrationKind, fnGetItemIdAndName(dataobject));
				fnDelete(dataobject);
				upcomeCount++;
				fnProgress(upcomeCount, total);
			}
		}

		/// <summary>
		/// Supplied by the subclass. Keys are task list ids, and values are the link rows whose
		/// tasknum and flags UpdateRefs inspects.
		/// </summary>
		protected abstract IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks();

		/// <summary>
		/// Holds per-owner maps from an original item id to the id of the copy made for that owner,
		/// with one map per item kind.
		/// </summary>
		public class RefsToUpdate
		{
			public Dictionary<long, long> OldToNewActionIds { get; } = new();

			public Dictionary<long, long> OldToNewRuleIds { get; } = new();

			public Dictionary<long, long> OldToNewTaskListIds { get; } = new();
		}
	}
}
