/*
 * Sets a sub-scope on workflow actions, rules and task lists, keyed by a system task or event id,
 * and repoints stored references from one id to another. Listing and duplicating items are
 * abstract, so subclasses decide how items are read and copied, while the update methods here run
 * prebuilt static queries. Every method opens a new DatabaseContext on the data source name given
 * to the constructor. Arguments are passed by position into the query's Value slots, so their
 * order must match the order of those slots.
 */
using System.Collections.Generic;

using Meldanix.Data;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
	/// <summary>
	/// Subclasses implement the read and duplicate members; the only state this base keeps is the
	/// data source name.
	/// </summary>
	internal abstract class ScopeMigrationDataAccess : DataAccessBase, IScopeMigrationDataAccess
	{
		public abstract bool HasItemsToMigrate();

		public abstract IReadOnlyDictionary<long, action> GetActions();

		public abstract IReadOnlyDictionary<long, ruletable> GetRules();

		public abstract IReadOnlyDictionary<long, tasklist> GetTaskLists();

		public abstract IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListxTaskLinks();

		public void SetActionsSubScope(long sysTaskOrEventId, IEnumerable<long> actionIds)
		{
			var context = new DatabaseContext(_dataSourceName);
			// Ids are sent in batches, one UPDATE per batch, with the batch as the IN list and
			// sysTaskOrEventId as the SUBSCOPE value. For example, ids 4 and 9 with event id 100
			// set SUBSCOPE to 100 on actions 4 and 9.
			foreach (var chunk in actionIds.Chunk())
			{
				context.Execute(_setActionsSubScopeQuery, sysTaskOrEventId, new InClauseList(chunk));
			}
		}

		public void SetRulesSubScope(long sysTaskOrEventId, IEnumerable<long> ruleIds)
		{
			var context = new DatabaseContext(_dataSourceName);
			// Uses the same batching as SetActionsSubScope, matching the rule table's RULENUM.
			foreach (var chunk in ruleIds.Chunk())
			{
				context.Execute(_setRulesSubScopeQuery, sysTaskOrEventId, new InClauseList(chunk));
			}
		}

		public void SetTaskListsSubScope(long sysTaskOrEventId, IEnumerable<long> taskListIds)
		{
			var context = new DatabaseContext(_dataSourceName);
			// Uses the same batching again, matching TASKLISTNUM in the task list table.
			foreach (var chunk in taskListIds.Chunk())
			{
				context.Execute(_setTaskListsSubScopeQuery, sysTaskOrEventId, new InClauseList(chunk));
			}
		}

		/// <summary>
		/// Rewrites one task list's tasklistxtask link from oldActionId to newActionId. Arguments
		/// follow the slot order: the new TASKNUM, then the old TASKNUM, then TASKLISTNUM.
		/// </summary>
		public void UpdateTaskListActionReference(long tasklistId, long oldActionId, long newActionId)
		{
			var context = new DatabaseContext(_dataSourceName);
			context.Execute(_updateTaskListActionRefQuery, newActionId, oldActionId, tasklistId);
		}

		/// <summary>
		/// Same rewrite as the action case, but the query matches only link rows with FLAGS 1. A
		/// row under another flag value that holds the same number is left alone.
		/// </summary>
		public void UpdateTaskListRuleReference(long tasklistId, long oldRuleId, long newRuleId)
		{
			var context = new DatabaseContext(_dataSourceName);
			context.Execute(_updateTaskListRuleRefQuery, newRuleId, oldRuleId, tasklistId);
		}

		/// <summary>
		/// Same rewrite again, limited to link rows with FLAGS 3.
		/// </summary>
		public void UpdateTaskListTaskListReference(long tasklistId, long oldTaskListId, long newTaskListId)
		{
			var context = new DatabaseContext(_dataSourceName);
			context.Execute(_updateTaskListTaskListRefQuery, newTaskListId, oldTaskListId, tasklistId);
		}

		/// <summary>
		/// Two statements run, and each changes its own column only where it still equals
		/// oldTaskListId. For example, rule 7 has success list 10 and fail list 12; moving 10 to 20
		/// sets success to 20, and the fail statement matches no row, so 12 stays.
		/// </summary>
		public void UpdateRuleOnTrueAndFalseTaskListReference(long ruleId, long oldTaskListId, long newTaskListId)
		{
			var context = new DatabaseContext(_dataSourceName);
			context.Execute(_updateRuleOnTrueRefQuery, newTaskListId, oldTaskListId, ruleId);
			context.Execute(_updateRuleOnFalseRefQuery, newTaskListId, oldTaskListId, ruleId);
		}

		/// <summary>
		/// Changes the action's RULENUM only if it currently equals oldRuleId; for an action that
		/// points at a different rule, nothing changes.
		/// </summary>
		public void UpdatePreActionTestRuleReference(long actionId, long oldRuleId, long newRuleId)
		{
			var context = new DatabaseContext(_dataSourceName);
			context.Execute(_updatePreActionTestRuleReferenceQuery, newRuleId, oldRuleId, actionId);
		}

		public abstract action DuplicateAction(long actionId, long sysTaskOrEventId);

		public abstract ruletable DuplicateRule(long ruleId, long sysTaskOrEventId);

		public abstract tasklist DuplicateTaskList(long taskListId, long sysTaskOrEventId);

		/// <summary>
		/// Stores the name that every method later uses to open its own DatabaseContext.
		/// </summary>
		protected ScopeMigrationDataAccess(string dataSourceName)
		{
			_dataSourceName = dataSourceName;
		}

		#region Queries

		/// <summary>
		/// Slots are filled in this order: the SUBSCOPE value, then the IN list of ids.
		/// </summary>
		private static readonly IModifierQuery _setActionsSubScopeQuery = Update<action>.Set
			.Column(action.Columns.SUBSCOPE).Equals.Value
			.Where.Column(action.Columns.ACTIONNUM).In.Values
			.EndQuery;

		private static readonly IModifierQuery _setRulesSubScopeQuery = Update<ruletable>.Set
			.Column(ruletable.Columns.SUBSCOPE).Equals.Value
			.Where.Column(ruletable.Columns.RULENUM).In.Values
			.EndQuery;

		private static readonly IModifierQuery _setTaskListsSubScopeQuery = Update<tasklist>.Set
			.Column(tasklist.Columns.SUBSCOPE).Equals.Value
			.Where.Column(tasklist.Columns.TASKLISTNUM).In.Values
			.EndQuery;

		/// <summary>
		/// The FLAGS constant is fixed inside each link query, so each of the three queries touches
		/// only rows with its own flag value. Matching TASKNUM on the old id means that running it
		/// twice with the same ids changes nothing the second time.
		/// </summary>
		private static readonly IModifierQuery _updateTaskListActionRefQuery = Update<tasklistxtask>.Set
			.Column(tasklistxtask.Columns.TASKNUM).Equals.Value
			.Where.Column(tasklistxtask.Columns.TASKNUM).Equals.Value.And
			.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Value.And
			.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(2L)
			.EndQuery;

		private static readonly IModifierQuery _updateTaskListRuleRefQuery = Update<tasklistxtask>.Set
			.Column(tasklistxtask.Columns.TASKNUM).Equals.Value
			.Where.Column(tasklistxtask.Columns.TASKNUM).Equals.Value.And
			.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Value.And
			.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(1L)
			.EndQuery;

		private static readonly IModifierQuery _updateTaskListTaskListRefQuery = Update<tasklistxtask>.Set
			.Column(tasklistxtask.Columns.TASKNUM).Equals.Value
			.Where.Column(tasklistxtask.Columns.TASKNUM).Equals.Value.And
			.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Value.And
			.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(3L)
			.EndQuery;

		/// <summary>
		/// Filtering on the old id keeps the success and fail updates apart, so a rule whose
		/// branches point at different lists is only changed where it matches.
		/// </summary>
		private static readonly IModifierQuery _updateRuleOnTrueRefQuery = Update<ruletable>.Set
			.Column(ruletable.Columns.SUCCACTIONLISTNUM).Equals.Value
			.Where.Column(ruletable.Columns.SUCCACTIONLISTNUM).Equals.Value.And
			.Column(ruletable.Columns.RULENUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery _updateRuleOnFalseRefQuery = Update<ruletable>.Set
			.Column(ruletable.Columns.FAILACTIONLISTNUM).Equals.Value
			.Where.Column(ruletable.Columns.FAILACTIONLISTNUM).Equals.Value.And
			.Column(ruletable.Columns.RULENUM).Equals.Value
			.EndQuery;

		private static readonly IModifierQuery _updatePreActionTestRuleReferenceQuery = Update<action>.Set
			.Column(action.Columns.RULENUM).Equals.Value
			.Where.Column(action.Columns.RULENUM).Equals.Value.And
			.Column(action.Columns.ACTIONNUM).Equals.Value
			.EndQuery;

		#endregion Queries

		/// <summary>
		/// Set once in the constructor and read by every method.
		/// </summary>
		private readonly string _dataSourceName;
	}
}
