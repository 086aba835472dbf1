/*
 * Holds prebuilt query definitions that repair referential integrity across the workflow tables.
 * Most lookups find ids that link or property rows still point at after the target row is gone; a
 * paired delete removes those rows, or an update resets the reference column to 0. Other lookups
 * find faults in queues (lcstate rows) and task lists: work task lists with a missing flag, a
 * scope that differs from the queue, or reuse across queues or work slots, plus ad hoc lists that
 * span scopes, duplicate names in one scope and duplicate sequence numbers in one list. Each of
 * these has an update to correct it. Every query is a static readonly field built once through the
 * fluent builder: Value marks one bound parameter, In.Values a list parameter, filled in the order
 * they appear.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using Meldanix.Workflow.Cca.Data.Flags;
using Defaults = Meldanix.Workflow.Cca.Data.WorkflowObjectScopes;
using TaskListXTaskFlags = Meldanix.Workflow.Cca.Data.Flags.TaskListxTaskFlags;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
    partial class SystemReferentialIntegrityDataAccess : DataAccessBase, ISystemReferentialIntegrityDataAccess
    {
        #region Constants

        /// <summary>
        /// Text label for the system work kind, matching the DEFSYSTEMWORK column of lcstate that
        /// many queries below read and write.
        /// </summary>
        static readonly string SystemWorkName = "System Work";

        /// <summary>
        /// Text label for the user work kind, matching the DEFUSERWORK column of lcstate.
        /// </summary>
        static readonly string UserWorkName = "User Work";

        /// <summary>
        /// Text label for the load balancing work kind, matching the LOADBALANCINGWORK column of
        /// lcstate.
        /// </summary>
        static readonly string LoadBalancingWorkName = "Load Balancing Work";

        #endregion

        #region Queries

        #region Modify/Get Queue WORKs

        /// <summary>
        /// Points one queue at a different system work task list. The parameters go in this order:
        /// the new DEFSYSTEMWORK id, then the STATENUM of the queue. Only that one row changes, so
        /// queues sharing the old list keep it.
        /// </summary>
        static readonly IModifierQuery<lcstate> _modifyQueueSystemWorkQuery =
            Update<lcstate>.Set
                .Column(lcstate.Columns.DEFSYSTEMWORK).Equals.Value
            .Where
                .Column(lcstate.Columns.STATENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Same shape as the system work update, but writes DEFUSERWORK. The parameters are the new
        /// list id, then STATENUM.
        /// </summary>
        static readonly IModifierQuery<lcstate> _modifyQueueUserWorkQuery =
            Update<lcstate>.Set
                .Column(lcstate.Columns.DEFUSERWORK).Equals.Value
            .Where
                .Column(lcstate.Columns.STATENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Same shape again, but writes LOADBALANCINGWORK. The parameters are the new list id, then
        /// STATENUM.
        /// </summary>
        static readonly IModifierQuery<lcstate> _modifyQueueLBWorkQuery =
            Update<lcstate>.Set
                .Column(lcstate.Columns.LOADBALANCINGWORK).Equals.Value
            .Where
                .Column(lcstate.Columns.STATENUM).Equals.Value
            .EndQuery;

        #endregion

        #region Modify/Get TaskList

        /// <summary>
        /// Reads the whole tasklist row for one TASKLISTNUM. An id with no row gives an empty
        /// result, not an error from the query itself.
        /// </summary>
        static readonly IQuery _getTaskListByIdQuery =
            Select.From<tasklist>()
                .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Writes name and FLAGS together for one list, with the parameters in the order name,
        /// flags, TASKLISTNUM. FLAGS is replaced as a whole, so the value passed must already hold
        /// every bit that should stay set.
        /// </summary>
        static readonly IModifierQuery<tasklist> _updateTasklistNameAndFlagsQuery =
            Update<tasklist>.Set
                .Column(tasklist.Columns.TASKLISTNAME).Equals.Value
                .Column(tasklist.Columns.FLAGS).Equals.Value
            .Where
                .Column(tasklist.Columns.TASKLISTNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Modify/Get TaskList Order

        /// <summary>
        /// Reads every tasklistxtask link row under one parent TASKLISTNUM, in no set order. Use
        /// the SEQNUM-ordered lookup in the TaskListXTask region when order matters.
        /// </summary>
        static readonly IQuery _getTaskListXTaskRowsByIdQuery =
            Select.From<tasklistxtask>()
                .Where.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Modify Rule Rows

        /// <summary>
        /// Sets both child action list ids of one rule in a single statement. The parameters are
        /// FAILACTIONLISTNUM, then SUCCACTIONLISTNUM, then RULENUM, so changing one branch still
        /// means passing the current value of the other.
        /// </summary>
        static readonly IModifierQuery<ruletable> _modifyRuleChildTasksQuery =
            Update<ruletable>.Set
                .Column(ruletable.Columns.FAILACTIONLISTNUM).Equals.Value
                .Column(ruletable.Columns.SUCCACTIONLISTNUM).Equals.Value
            .Where
                .Column(ruletable.Columns.RULENUM).Equals.Value
            .EndQuery;

        #endregion

        #region Action Properties (Delete)

        /// <summary>
        /// Finds each ACTIONNUM in actionprops with no matching action row, that is, properties
        /// left behind by a deleted action. DISTINCT collapses the many property rows of one action
        /// to one id, and the result is sorted ascending.
        /// </summary>
        static readonly IQuery _getDeletedActionIdsReferencedByActionPropsQuery =
            Select.Distinct.Columns(actionprops.Columns.ACTIONNUM)
                .From<actionprops>()
                .Where
                    .NotExists(
                        Select.Columns(action.Columns.ACTIONNUM)
                            .From<action>()
                            .Where.Column(action.Columns.ACTIONNUM).Equals.Column(actionprops.Columns.ACTIONNUM))
                .OrderAscendingBy.Column(actionprops.Columns.ACTIONNUM)
                .EndQuery;

        /// <summary>
        /// Deletes every actionprops row whose ACTIONNUM is in the list passed, typically the ids
        /// found by the lookup above. The delete has no scope filter, and an empty list matches
        /// nothing.
        /// </summary>
        static readonly IModifierQuery<actionprops> _deleteOrphanedActionPropsQuery =
            Delete<actionprops>.Where
                .Column(actionprops.Columns.ACTIONNUM).In.Values
            .EndQuery;

        #endregion

        #region Action Key Types (Delete)

        /// <summary>
        /// Finds each ACTIONNUM in actionxkeytype that no longer has an action row. These are
        /// returned distinct and ascending.
        /// </summary>
        static readonly IQuery _getDeletedActionIdsReferencedByActionxKeyTypesQuery =
            Select.Distinct.Columns(actionxkeytype.Columns.ACTIONNUM)
                .From<actionxkeytype>()
                .Where
                    .NotExists(
                        Select.Columns(action.Columns.ACTIONNUM)
                            .From<action>()
                            .Where.Column(action.Columns.ACTIONNUM).Equals.Column(actionxkeytype.Columns.ACTIONNUM))
                .OrderAscendingBy.Column(actionxkeytype.Columns.ACTIONNUM)
                .EndQuery;

        /// <summary>
        /// Deletes key type links by their ACTIONNUM list. Its counterpart with the _KeyType suffix
        /// deletes by KEYTYPENUM instead, so the two clean the same table from opposite ends.
        /// </summary>
        static readonly IModifierQuery<actionxkeytype> _deleteOrphanedActionxKeyTypesQuery_Action =
            Delete<actionxkeytype>.Where
                .Column(actionxkeytype.Columns.ACTIONNUM).In.Values
            .EndQuery;

        #endregion

        #region Action TaskListXTask (Delete)

        /// <summary>
        /// Finds ids of deleted actions still linked into life-cycle task lists. It joins each link
        /// to its parent list and keeps parents with SUBSCOPE fixed to LifeCycleSubscope and SCOPE
        /// in the list passed, plus links flagged TaskIsAction whose TASKNUM has no action row. The
        /// flag check matters because TASKNUM holds an action, rule or sub-list id depending on
        /// FLAGS. Example: scopes {5, 7} and a link row (list 30, task 88, TaskIsAction) with no
        /// action 88 gives 88.
        /// </summary>
        static readonly IQuery _getDeletedActionIdsReferencedByTaskListXTaskQuery_LC =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM)
                .Where
                    .Column(tasklist.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(tasklist.Columns.SCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsAction)
                    .And
                    .NotExists(
                        Select.Columns(action.Columns.ACTIONNUM)
                            .From<action>()
                            .Where.Column(action.Columns.ACTIONNUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                                .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsAction))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKNUM)
                .EndQuery;

        /// <summary>
        /// Non-life-cycle twin of the query above. The parent list must have one SCOPE, passed
        /// first as a single value, and SUBSCOPE in the list passed second. The rest is identical:
        /// action-flagged links whose action row is gone, distinct and ascending.
        /// </summary>
        static readonly IQuery _getDeletedActionIdsReferencedByTaskListXTaskQuery =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM)
                .Where
                    .Column(tasklist.Columns.SCOPE).Equals.Value
                    .And.Column(tasklist.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsAction)
                    .And
                    .NotExists(
                        Select.Columns(action.Columns.ACTIONNUM)
                            .From<action>()
                            .Where.Column(action.Columns.ACTIONNUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                                .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsAction))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKNUM)
                .EndQuery;

        /// <summary>
        /// Deletes link rows flagged TaskIsAction whose TASKNUM is in the list. Keeping the flag in
        /// the WHERE stops a rule or sub-list link that shares the same number from being deleted.
        /// There is no scope filter, so matches in every task list go.
        /// </summary>
        static readonly IModifierQuery<tasklistxtask> _deleteActionOrphanedTaskListXTaskQuery =
            Delete<tasklistxtask>.Where
                .Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsAction)
                .And
                .Column(tasklistxtask.Columns.TASKNUM).In.Values
            .EndQuery;

        #endregion

        #region Rule Properties (Delete)

        /// <summary>
        /// Finds each RULENUM in ruleprops with no ruletable row. These are returned distinct and
        /// ascending.
        /// </summary>
        static readonly IQuery _getDeletedRuleIdsReferencedByRulePropsQuery =
            Select.Distinct.Columns(ruleprops.Columns.RULENUM)
                .From<ruleprops>()
                .Where
                    .NotExists(
                        Select.Columns(ruletable.Columns.RULENUM)
                            .From<ruletable>()
                            .Where.Column(ruletable.Columns.RULENUM).Equals.Column(ruleprops.Columns.RULENUM))
                .OrderAscendingBy.Column(ruleprops.Columns.RULENUM)
                .EndQuery;

        /// <summary>
        /// Deletes every ruleprops row whose RULENUM is in the list passed, across all scopes.
        /// </summary>
        static readonly IModifierQuery<ruleprops> _deleteOrphanedRulePropsQuery =
            Delete<ruleprops>.Where
                .Column(ruleprops.Columns.RULENUM).In.Values
            .EndQuery;

        #endregion

        #region Rule Key Types (Delete)

        /// <summary>
        /// Finds each RULENUM in rulexkeytype whose rule row is gone. These are returned distinct
        /// and ascending.
        /// </summary>
        static readonly IQuery _getDeletedRuleIdsReferencedByRulexKeyTypesQuery =
            Select.Distinct.Columns(rulexkeytype.Columns.RULENUM)
                .From<rulexkeytype>()
                .Where
                    .NotExists(
                        Select.Columns(ruletable.Columns.RULENUM)
                            .From<ruletable>()
                            .Where.Column(ruletable.Columns.RULENUM).Equals.Column(rulexkeytype.Columns.RULENUM))
                .OrderAscendingBy.Column(rulexkeytype.Columns.RULENUM)
                .EndQuery;

        /// <summary>
        /// Deletes rule key type links by RULENUM. The _KeyType variant further down deletes the
        /// same table by KEYTYPENUM.
        /// </summary>
        static readonly IModifierQuery<rulexkeytype> _deleteOrphanedRulexKeyTypesQuery =
            Delete<rulexkeytype>.Where
                .Column(rulexkeytype.Columns.RULENUM).In.Values
            .EndQuery;

        #endregion

        #region Rule TaskListXTask (Delete)

        /// <summary>
        /// Rule counterpart of the life-cycle action link lookup. It keeps links flagged TaskIsRule
        /// under parent lists with SUBSCOPE equal to LifeCycleSubscope and SCOPE in the list
        /// passed, whose TASKNUM has no ruletable row.
        /// </summary>
        static readonly IQuery _getDeletedRuleIdsReferencedByTaskListXTaskQuery_LC =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM)
                .Where
                    .Column(tasklist.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(tasklist.Columns.SCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsRule)
                    .And
                    .NotExists(
                        Select.Columns(ruletable.Columns.RULENUM)
                            .From<ruletable>()
                            .Where.Column(ruletable.Columns.RULENUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                                .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsRule))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKNUM)
                .EndQuery;

        /// <summary>
        /// Non-life-cycle rule link lookup. One SCOPE value comes first, then a list of SUBSCOPE
        /// values, and the filter keeps TaskIsRule links whose rule row is missing.
        /// </summary>
        static readonly IQuery _getDeletedRuleIdsReferencedByTaskListXTaskQuery =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM)
                .Where
                    .Column(tasklist.Columns.SCOPE).Equals.Value
                    .And.Column(tasklist.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsRule)
                    .And
                    .NotExists(
                        Select.Columns(ruletable.Columns.RULENUM)
                            .From<ruletable>()
                            .Where.Column(ruletable.Columns.RULENUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                                .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsRule))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKNUM)
                .EndQuery;

        /// <summary>
        /// Deletes TaskIsRule link rows by TASKNUM list. The flag keeps action and sub-list links
        /// with equal numbers untouched.
        /// </summary>
        static readonly IModifierQuery<tasklistxtask> _deleteRuleOrphanedTaskListXTaskQuery =
            Delete<tasklistxtask>.Where
                .Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsRule)
                .And
                .Column(tasklistxtask.Columns.TASKNUM).In.Values
            .EndQuery;

        #endregion

        #region LCTransition RuleList (Update)

        /// <summary>
        /// Finds RULELISTNUM values on transitions of the given life cycles (LCNUM list) that point
        /// at no ruletable row. RULELISTNUM &gt; 0 leaves out transitions with no rule set, so 0 is
        /// never reported as missing.
        /// </summary>
        static readonly IQuery _getDeletedRuleIdsReferencedByLCTransitionsQuery =
            Select.Distinct.Columns(lctransition.Columns.RULELISTNUM)
                .From<lctransition>()
                .Where
                    .Column(lctransition.Columns.RULELISTNUM).GreaterThan.ConstantValue(0)
                    .And.Column(lctransition.Columns.LCNUM).In.Values
                    .And
                    .NotExists(
                        Select.Columns(ruletable.Columns.RULENUM)
                            .From<ruletable>()
                            .Where.Column(ruletable.Columns.RULENUM).Equals.Column(lctransition.Columns.RULELISTNUM))
                .OrderAscendingBy.Column(lctransition.Columns.RULELISTNUM)
                .EndQuery;

        /// <summary>
        /// Resets RULELISTNUM to 0 on every transition holding one of the listed ids. The WHERE has
        /// no LCNUM filter, so transitions in other life cycles with the same id are reset too.
        /// </summary>
        static readonly IModifierQuery<lctransition> _updateRuleOrphanedLCTransitionQuery =
            Update<lctransition>.Set
                .Column(lctransition.Columns.RULELISTNUM).Equals.ConstantValue(0)
            .Where
                .Column(lctransition.Columns.RULELISTNUM).In.Values
            .EndQuery;

        #endregion

        #region Action/Action Key Types (Delete)

        /// <summary>
        /// Finds key type ids that actions in life-cycle scopes still link to after the
        /// keytypetable row is gone. The join to action supplies SCOPE and SUBSCOPE, because the
        /// link row has none. KEYTYPENUM &gt; 0 skips empty links.
        /// </summary>
        static readonly IQuery _getDeletedKeyTypeIdsReferencedByActionxKeyTypesQuery_LC =
            Select.Distinct.Columns(actionxkeytype.Columns.KEYTYPENUM)
                .From<actionxkeytype>()
                .InnerJoin<action>().On.Column(action.Columns.ACTIONNUM).Equals.Column(actionxkeytype.Columns.ACTIONNUM)
                .Where
                    .Column(action.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(action.Columns.SCOPE).In.Values
                    .And.Column(actionxkeytype.Columns.KEYTYPENUM).GreaterThan.ConstantValue(0)
                    .And
                    .NotExists(Select.Columns(keytypetable.Columns.KEYTYPENUM)
                               .From<keytypetable>()
                               .Where.Column(keytypetable.Columns.KEYTYPENUM).Equals.Column(actionxkeytype.Columns.KEYTYPENUM))
                .OrderAscendingBy.Column(actionxkeytype.Columns.KEYTYPENUM)
                .EndQuery;

        /// <summary>
        /// Non-life-cycle variant: the action must match one SCOPE value (passed first) and a
        /// SUBSCOPE list (passed second). Otherwise it is the same as the life-cycle key type
        /// lookup.
        /// </summary>
        static readonly IQuery _getDeletedKeyTypeIdsReferencedByActionxKeyTypesQuery =
            Select.Distinct.Columns(actionxkeytype.Columns.KEYTYPENUM)
                .From<actionxkeytype>()
                .InnerJoin<action>().On.Column(action.Columns.ACTIONNUM).Equals.Column(actionxkeytype.Columns.ACTIONNUM)
                .Where
                    .Column(action.Columns.SCOPE).Equals.Value
                    .And.Column(action.Columns.SUBSCOPE).In.Values
                    .And.Column(actionxkeytype.Columns.KEYTYPENUM).GreaterThan.ConstantValue(0)
                    .And
                    .NotExists(Select.Columns(keytypetable.Columns.KEYTYPENUM)
                               .From<keytypetable>()
                               .Where.Column(keytypetable.Columns.KEYTYPENUM).Equals.Column(actionxkeytype.Columns.KEYTYPENUM))
                .OrderAscendingBy.Column(actionxkeytype.Columns.KEYTYPENUM)
                .EndQuery;

        /// <summary>
        /// Deletes action key type links by KEYTYPENUM list. Every action linked to those key types
        /// loses the link, whatever its scope.
        /// </summary>
        static readonly IModifierQuery<actionxkeytype> _deleteOrphanedActionxKeyTypesQuery_KeyType =
            Delete<actionxkeytype>.Where
                .Column(actionxkeytype.Columns.KEYTYPENUM).In.Values
            .EndQuery;

        #endregion

        #region Rule/Rule Key Types (Delete)

        /// <summary>
        /// Rule twin of the life-cycle action key type lookup. It joins to ruletable for scope and
        /// keeps KEYTYPENUM &gt; 0 values that have no keytypetable row.
        /// </summary>
        static readonly IQuery _getDeletedKeyTypeIdsReferencedByRulexKeyTypesQuery_LC =
            Select.Distinct.Columns(rulexkeytype.Columns.KEYTYPENUM)
                .From<rulexkeytype>()
                .InnerJoin<ruletable>().On.Column(ruletable.Columns.RULENUM).Equals.Column(rulexkeytype.Columns.RULENUM)
                .Where
                    .Column(ruletable.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(ruletable.Columns.SCOPE).In.Values
                    .And.Column(rulexkeytype.Columns.KEYTYPENUM).GreaterThan.ConstantValue(0)
                    .And
                    .NotExists(Select.Columns(keytypetable.Columns.KEYTYPENUM)
                               .From<keytypetable>()
                               .Where.Column(keytypetable.Columns.KEYTYPENUM).Equals.Column(rulexkeytype.Columns.KEYTYPENUM))
                .OrderAscendingBy.Column(rulexkeytype.Columns.KEYTYPENUM)
                .EndQuery;

        /// <summary>
        /// Non-life-cycle rule key type lookup. One SCOPE value comes first, then a SUBSCOPE list.
        /// </summary>
        static readonly IQuery _getDeletedKeyTypeIdsReferencedByRulexKeyTypesQuery =
            Select.Distinct.Columns(rulexkeytype.Columns.KEYTYPENUM)
                .From<rulexkeytype>()
                .InnerJoin<ruletable>().On.Column(ruletable.Columns.RULENUM).Equals.Column(rulexkeytype.Columns.RULENUM)
                .Where
                    .Column(ruletable.Columns.SCOPE).Equals.Value
                    .And.Column(ruletable.Columns.SUBSCOPE).In.Values
                    .And.Column(rulexkeytype.Columns.KEYTYPENUM).GreaterThan.ConstantValue(0)
                    .And
                    .NotExists(Select.Columns(keytypetable.Columns.KEYTYPENUM)
                               .From<keytypetable>()
                               .Where.Column(keytypetable.Columns.KEYTYPENUM).Equals.Column(rulexkeytype.Columns.KEYTYPENUM))
                .OrderAscendingBy.Column(rulexkeytype.Columns.KEYTYPENUM)
                .EndQuery;

        /// <summary>
        /// Deletes rule key type links by KEYTYPENUM list, across all rules.
        /// </summary>
        static readonly IModifierQuery<rulexkeytype> _deleteOrphanedRulexKeyTypesQuery_KeyType =
            Delete<rulexkeytype>.Where
                .Column(rulexkeytype.Columns.KEYTYPENUM).In.Values
            .EndQuery;

        #endregion

        #region LCXState (Delete)

        /// <summary>
        /// Finds each LCNUM in lcxstate whose lifecycle row no longer exists. These are returned
        /// distinct and ascending.
        /// </summary>
        static readonly IQuery _getDeletedLifeCycleIdsReferencedByLCXStatesQuery =
            Select.Distinct.Columns(lcxstate.Columns.LCNUM)
                .From<lcxstate>()
                .Where
                    .NotExists(Select.Columns(lifecycle.Columns.LCNUM).From<lifecycle>()
                        .Where.Column(lifecycle.Columns.LCNUM).Equals.Column(lcxstate.Columns.LCNUM))
                .OrderAscendingBy.Column(lcxstate.Columns.LCNUM)
                .EndQuery;

        /// <summary>
        /// Deletes every lcxstate row of the listed life cycles, removing their queue memberships
        /// wholesale.
        /// </summary>
        static readonly IModifierQuery<lcxstate> _deleteLifeCycleOrphanedLCXStatesQuery =
            Delete<lcxstate>.Where
                .Column(lcxstate.Columns.LCNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Finds STATENUM values in advancedstate with no lcstate row, that is, extended state data
        /// left behind by a deleted queue.
        /// </summary>
        static readonly IQuery _getDeletedQueueIdsReferencedByAdvancedStatesQuery =
            Select.Distinct.Columns(advancedstate.Columns.STATENUM)
                .From<advancedstate>()
                .Where
                    .NotExists(Select.Columns(lcstate.Columns.STATENUM).From<lcstate>()
                        .Where.Column(lcstate.Columns.STATENUM).Equals.Column(advancedstate.Columns.STATENUM))
                .OrderAscendingBy.Column(advancedstate.Columns.STATENUM)
                .EndQuery;

        /// <summary>
        /// Deletes advancedstate rows by STATENUM list.
        /// </summary>
        static readonly IModifierQuery<advancedstate> _deleteOrphanedAdvancedStatesQuery =
            Delete<advancedstate>.Where
                .Column(advancedstate.Columns.STATENUM).In.Values
            .EndQuery;

        /// <summary>
        /// Finds queue ids that existing life cycles still list in lcxstate after the lcstate row
        /// is gone. The inner join to lifecycle limits the search to life cycles in the LCNUM list
        /// that still exist; links of deleted life cycles are handled by the LCNUM lookup above.
        /// </summary>
        static readonly IQuery _getDeletedQueueIdsReferencedByLCXStatesQuery =
            Select.Distinct.Columns(lcxstate.Columns.STATENUM)
                .From<lcxstate>()
                .InnerJoin<lifecycle>().On.Column(lifecycle.Columns.LCNUM).Equals.Column(lcxstate.Columns.LCNUM)
                .Where.Column(lifecycle.Columns.LCNUM).In.Values
                    .And
                    .NotExists(Select.Columns(lcstate.Columns.STATENUM).From<lcstate>()
                        .Where.Column(lcstate.Columns.STATENUM).Equals.Column(lcxstate.Columns.STATENUM))
                .OrderAscendingBy.Column(lcxstate.Columns.STATENUM)
                .EndQuery;

        /// <summary>
        /// Deletes lcxstate rows by STATENUM list. It has no LCNUM filter, so the missing queue is
        /// dropped from every life cycle.
        /// </summary>
        static readonly IModifierQuery<lcxstate> _deleteOrphanedQueueLCXStatesQuery =
            Delete<lcxstate>.Where
                .Column(lcxstate.Columns.STATENUM).In.Values
            .EndQuery;

        #endregion

        #region LCStateXTimer (Delete)

        /// <summary>
        /// Finds STATENUM values in lcstatextimer whose queue is gone. Scope comes from the joined
        /// lctimer, since the missing queue row cannot supply it. Only timers whose SCOPE is in the
        /// list passed are searched.
        /// </summary>
        static readonly IQuery _getDeletedQueueIdsReferencedByLCStatesXTimerQuery =
            Select.Distinct.Columns(lcstatextimer.Columns.STATENUM)
                .From<lcstatextimer>().InnerJoin<lctimer>().On
                    .Column(lctimer.Columns.TIMERNUM).Equals.Column(lcstatextimer.Columns.TIMERNUM)
                .Where.Column(lctimer.Columns.SCOPE).In.Values
                .And
                .NotExists(
                    Select.Columns(lcstate.Columns.STATENUM)
                        .From<lcstate>()
                        .Where.Column(lcstate.Columns.STATENUM).Equals.Column(lcstatextimer.Columns.STATENUM))
                .OrderAscendingBy.Column(lcstatextimer.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Deletes timer links of the listed queues.
        /// </summary>
        static readonly IModifierQuery<lcstatextimer> _deleteOrphanedQueueLCStateXTimerQuery =
            Delete<lcstatextimer>.Where
                .Column(lcstatextimer.Columns.STATENUM).In.Values
            .EndQuery;

        /// <summary>
        /// Finds queue ids in lcstatextasklist whose lcstate row is gone. Scope comes from the
        /// linked tasklist, which must have SUBSCOPE equal to LifeCycleSubscope and SCOPE in the
        /// list passed.
        /// </summary>
        static readonly IQuery _getDeletedQueueIdsReferencedByLCStateXTaskListQuery_LC =
            Select.Distinct.Columns(lcstatextasklist.Columns.STATENUM)
                .From<lcstatextasklist>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstatextasklist.Columns.TASKLISTNUM)
                .Where
                    .Column(tasklist.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(tasklist.Columns.SCOPE).In.Values
                    .And
                    .NotExists(
                        Select.Columns(lcstate.Columns.STATENUM)
                            .From<lcstate>()
                            .Where.Column(lcstate.Columns.STATENUM).Equals.Column(lcstatextasklist.Columns.STATENUM))
                .OrderAscendingBy.Column(lcstatextasklist.Columns.STATENUM)
                .EndQuery;

        /// <summary>
        /// Deletes every ad hoc task list link of the listed queues, by STATENUM.
        /// </summary>
        static readonly IModifierQuery<lcstatextasklist> _deleteQueueOrphanedLCStateXTaskListsQuery =
            Delete<lcstatextasklist>.Where
                .Column(lcstatextasklist.Columns.STATENUM).In.Values
            .EndQuery;

        #endregion

        #region LCStateXTimer (Delete)

        /// <summary>
        /// Finds timer ids still linked to queues after the lctimer row is gone. Here scope comes
        /// from the joined lcstate, the side that still exists, and its SCOPE must be in the list
        /// passed.
        /// </summary>
        static readonly IQuery _getDeletedTimerIdsReferencedByLCStateXTimerQuery =
            Select.Distinct.Columns(lcstatextimer.Columns.TIMERNUM)
                .From<lcstatextimer>().InnerJoin<lcstate>().On
                    .Column(lcstate.Columns.STATENUM).Equals.Column(lcstatextimer.Columns.STATENUM)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                .And
                .NotExists(
                    Select.Columns(lctimer.Columns.TIMERNUM)
                        .From<lctimer>()
                        .Where.Column(lctimer.Columns.TIMERNUM).Equals.Column(lcstatextimer.Columns.TIMERNUM))
                .OrderAscendingBy.Column(lcstatextimer.Columns.TIMERNUM).EndQuery;

        /// <summary>
        /// Deletes timer links by TIMERNUM list, for every queue that had them.
        /// </summary>
        static readonly IModifierQuery<lcstatextimer> _deleteOrphanedTimerLCStateXTimersQuery =
            Delete<lcstatextimer>.Where
                .Column(lcstatextimer.Columns.TIMERNUM).In.Values
            .EndQuery;

        #endregion

        #region LCStateXTaskList (Delete)

        /// <summary>
        /// Finds task list ids linked to queues in lcstatextasklist whose tasklist row is gone.
        /// Scope comes from the joined lcstate, and SCOPE must be in the list passed.
        /// </summary>
        static readonly IQuery _getDeletedTaskListIdsReferencedByLCStatesXTaskListQuery =
            Select.Distinct.Columns(lcstatextasklist.Columns.TASKLISTNUM)
                .From<lcstatextasklist>().InnerJoin<lcstate>().On
                    .Column(lcstate.Columns.STATENUM).Equals.Column(lcstatextasklist.Columns.STATENUM)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                .And
                .NotExists(
                    Select.Columns(tasklist.Columns.TASKLISTNUM)
                        .From<tasklist>()
                        .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstatextasklist.Columns.TASKLISTNUM))
                .OrderAscendingBy.Column(lcstatextasklist.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Deletes ad hoc links by TASKLISTNUM list, across all queues.
        /// </summary>
        static readonly IModifierQuery<lcstatextasklist> _deleteTaskListOrphanedLCStateXTaskListsQuery =
            Delete<lcstatextasklist>.Where
                .Column(lcstatextasklist.Columns.TASKLISTNUM).In.Values
            .EndQuery;

        #endregion

        #region TaskListXTask TaskLists (Delete)

        /// <summary>
        /// Finds parent list ids (TASKLISTNUM) in tasklistxtask whose tasklist row is gone. Since
        /// the parent is missing, scope is taken from the child action through TASKNUM, restricted
        /// to TaskIsAction links. That action must be in LifeCycleSubscope with SCOPE in the list
        /// passed.
        /// </summary>
        static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Action_LC =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM)
                .From<tasklistxtask>().InnerJoin<action>().On
                    .Column(action.Columns.ACTIONNUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                .Where
                    .Column(action.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(action.Columns.SCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsAction)
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Same parent-missing lookup, reaching scope through a child rule: TaskIsRule links joined
        /// to ruletable in LifeCycleSubscope and the listed scopes.
        /// </summary>
        static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Rule_LC =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM)
                .From<tasklistxtask>().InnerJoin<ruletable>().On
                    .Column(ruletable.Columns.RULENUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                .Where
                    .Column(ruletable.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(ruletable.Columns.SCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsRule)
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Same parent-missing lookup through a child sub-list. TaskIsSubList links are joined to
        /// the child tasklist, by TASKNUM, in LifeCycleSubscope and the listed scopes. Parents
        /// holding only other kinds of child are not found by this query.
        /// </summary>
        static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_ChildTaskList_LC =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                .Where
                    .Column(tasklist.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(tasklist.Columns.SCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsSubList)
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Non-life-cycle form of the action path. The child action matches one SCOPE value, then a
        /// SUBSCOPE list.
        /// </summary>
        static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Action =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM)
                .From<tasklistxtask>().InnerJoin<action>().On
                    .Column(action.Columns.ACTIONNUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                .Where
                    .Column(action.Columns.SCOPE).Equals.Value
                    .And.Column(action.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsAction)
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Non-life-cycle form of the rule path. One SCOPE value comes first, then a SUBSCOPE list.
        /// </summary>
        static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Rule =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM)
                .From<tasklistxtask>().InnerJoin<ruletable>().On
                    .Column(ruletable.Columns.RULENUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                .Where
                    .Column(ruletable.Columns.SCOPE).Equals.Value
                    .And.Column(ruletable.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsRule)
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Non-life-cycle form of the sub-list path. One SCOPE value comes first, then a SUBSCOPE
        /// list.
        /// </summary>
        static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_ChildTaskList =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                .Where
                    .Column(tasklist.Columns.SCOPE).Equals.Value
                    .And.Column(tasklist.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsSubList)
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Deletes every link row under the listed parent TASKLISTNUM values, whatever the child
        /// kind. This is why all three lookup paths can feed the same delete.
        /// </summary>
        static readonly IModifierQuery<tasklistxtask> _deleteTaskListOrphanedTaskListXTaskQuery =
            Delete<tasklistxtask>.Where
                .Column(tasklistxtask.Columns.TASKLISTNUM).In.Values
            .EndQuery;

        #endregion

        #region TaskListXTask ChildTasks (Delete)

        /// <summary>
        /// Finds child sub-list ids (TASKNUM of TaskIsSubList links) whose tasklist row is gone.
        /// The existing parent supplies scope: LifeCycleSubscope and SCOPE in the list passed.
        /// </summary>
        static readonly IQuery _getDeletedChildTaskListIdsReferencedByTaskListXTaskQuery_LC =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM)
                .Where
                    .Column(tasklist.Columns.SUBSCOPE).Equals.ConstantValue(Defaults.LifeCycleSubscope)
                    .And.Column(tasklist.Columns.SCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsSubList)
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                                   .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsSubList))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKNUM).EndQuery;

        /// <summary>
        /// Non-life-cycle form of the child sub-list lookup. The parent matches one SCOPE value,
        /// then a SUBSCOPE list.
        /// </summary>
        static readonly IQuery _getDeletedChildTaskListIdsReferencedByTaskListXTaskQuery =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On
                    .Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKLISTNUM)
                .Where
                    .Column(tasklist.Columns.SCOPE).Equals.Value
                    .And.Column(tasklist.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsSubList)
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM).From<tasklist>()
                               .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(tasklistxtask.Columns.TASKNUM)
                                   .And.Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsSubList))
                .OrderAscendingBy.Column(tasklistxtask.Columns.TASKNUM).EndQuery;

        /// <summary>
        /// Deletes TaskIsSubList links by TASKNUM list. The flag keeps action or rule links with
        /// equal numbers untouched.
        /// </summary>
        static readonly IModifierQuery<tasklistxtask> _deleteChildTaskListOrphanedTaskListXTaskQuery =
            Delete<tasklistxtask>.Where
                .Column(tasklistxtask.Columns.FLAGS).Equals.ConstantValue(TaskListXTaskFlags.TaskIsSubList)
                .And
                .Column(tasklistxtask.Columns.TASKNUM).In.Values
            .EndQuery;

        #endregion

        #region LCTransition Pre/Post TaskLists (Update)

        /// <summary>
        /// Finds PREACTIONLISTNUM values on transitions of the listed life cycles that name no
        /// existing task list. The &gt; 0 test treats 0 as no list set.
        /// </summary>
        static readonly IQuery _getDeletedPreTransTaskIdsReferencedByLCTransitionsQuery =
            Select.Distinct.Columns(lctransition.Columns.PREACTIONLISTNUM)
                .From<lctransition>()
                .Where.Column(lctransition.Columns.PREACTIONLISTNUM).GreaterThan.ConstantValue(0)
                    .And.Column(lctransition.Columns.LCNUM).In.Values
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM)
                            .From<tasklist>()
                            .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lctransition.Columns.PREACTIONLISTNUM))
                .OrderAscendingBy.Column(lctransition.Columns.PREACTIONLISTNUM).EndQuery;

        /// <summary>
        /// Resets PREACTIONLISTNUM to 0 wherever it holds a listed id, in any life cycle.
        /// </summary>
        static readonly IModifierQuery<lctransition> _updatePreTransTaskOrphanedLCTransitionQuery =
            Update<lctransition>.Set
                .Column(lctransition.Columns.PREACTIONLISTNUM).Equals.ConstantValue(0)
            .Where.Column(lctransition.Columns.PREACTIONLISTNUM).In.Values
            .EndQuery;

        /// <summary>
        /// Post-transition twin of the pre-action lookup, reading POSTACTIONLISTNUM.
        /// </summary>
        static readonly IQuery _getDeletedPostTransTaskIdsReferencedByLCTransitionsQuery =
            Select.Distinct.Columns(lctransition.Columns.POSTACTIONLISTNUM)
                .From<lctransition>()
                .Where.Column(lctransition.Columns.POSTACTIONLISTNUM).GreaterThan.ConstantValue(0)
                    .And.Column(lctransition.Columns.LCNUM).In.Values
                    .And
                    .NotExists(Select.Columns(tasklist.Columns.TASKLISTNUM)
                            .From<tasklist>()
                            .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lctransition.Columns.POSTACTIONLISTNUM))
                .OrderAscendingBy.Column(lctransition.Columns.POSTACTIONLISTNUM).EndQuery;

        /// <summary>
        /// Resets POSTACTIONLISTNUM to 0 wherever it holds a listed id, in any life cycle.
        /// </summary>
        static readonly IModifierQuery<lctransition> _updatePostTransTaskOrphanedLCTransitionQuery =
            Update<lctransition>.Set
                .Column(lctransition.Columns.POSTACTIONLISTNUM).Equals.ConstantValue(0)
            .Where.Column(lctransition.Columns.POSTACTIONLISTNUM).In.Values
            .EndQuery;

        #endregion

        #region LCState WORK TaskLists (Update)

        /// <summary>
        /// Returns whole queue rows in the listed scopes whose DEFSYSTEMWORK is 0 or names no
        /// existing task list. Zero is included here, so queues with no system work list at all are
        /// returned for repair too. Rows are ordered by the DEFSYSTEMWORK value.
        /// </summary>
        static readonly IQuery _getDeletedSystemWorkTaskIdsReferencedByLCStateQuery =
            Select.Distinct.From<lcstate>().Where.Column(lcstate.Columns.SCOPE).In.Values
                .And
                .BeginScope
                    .Column(lcstate.Columns.DEFSYSTEMWORK).Equals.ConstantValue(0)
                    .Or
                    .NotExists(
                        Select.Columns(tasklist.Columns.TASKLISTNUM)
                            .From<tasklist>()
                            .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.DEFSYSTEMWORK))
                .EndScope
                .OrderAscendingBy.Column(lcstate.Columns.DEFSYSTEMWORK).EndQuery;

        /// <summary>
        /// Writes a replacement DEFSYSTEMWORK for one queue, with the new id first and then
        /// STATENUM.
        /// </summary>
        static readonly IModifierQuery<lcstate> _updateSystemWorkTaskOrphanedLCStateQuery =
            Update<lcstate>.Set
                .Column(lcstate.Columns.DEFSYSTEMWORK).Equals.Value
            .Where
                .Column(lcstate.Columns.STATENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// User work counterpart: queues in the listed scopes whose DEFUSERWORK is 0 or dangling.
        /// </summary>
        static readonly IQuery _getDeletedUserWorkTaskIdsReferencedByLCStateQuery =
            Select.Distinct.From<lcstate>().Where.Column(lcstate.Columns.SCOPE).In.Values
                .And
                .BeginScope
                    .Column(lcstate.Columns.DEFUSERWORK).Equals.ConstantValue(0)
                    .Or
                    .NotExists(
                        Select.Columns(tasklist.Columns.TASKLISTNUM)
                            .From<tasklist>()
                            .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.DEFUSERWORK))
                .EndScope
                .OrderAscendingBy.Column(lcstate.Columns.DEFUSERWORK).EndQuery;

        /// <summary>
        /// Writes a replacement DEFUSERWORK, with the new id first and then STATENUM.
        /// </summary>
        static readonly IModifierQuery<lcstate> _updateUserWorkTaskOrphanedLCStateQuery =
            Update<lcstate>.Set
                .Column(lcstate.Columns.DEFUSERWORK).Equals.Value
            .Where
                .Column(lcstate.Columns.STATENUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Load balancing counterpart, but only for LOADBALANCINGWORK &gt; 0 that names no task
        /// list. Unlike the system and user work lookups, a queue with 0 here is left alone.
        /// </summary>
        static readonly IQuery _getDeletedLBWorkTaskIdsReferencedByLCStateQuery =
            Select.Distinct.From<lcstate>().Where.Column(lcstate.Columns.SCOPE).In.Values
                .And.Column(lcstate.Columns.LOADBALANCINGWORK).GreaterThan.ConstantValue(0)
                .And
                .NotExists(
                    Select.Columns(tasklist.Columns.TASKLISTNUM)
                        .From<tasklist>()
                        .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.LOADBALANCINGWORK))
                .OrderAscendingBy.Column(lcstate.Columns.LOADBALANCINGWORK).EndQuery;

        /// <summary>
        /// Writes a replacement LOADBALANCINGWORK, with the new id first and then STATENUM.
        /// </summary>
        static readonly IModifierQuery<lcstate> _updateLBWorkTaskOrphanedLCStateQuery =
            Update<lcstate>.Set
                .Column(lcstate.Columns.LOADBALANCINGWORK).Equals.Value
            .Where
                .Column(lcstate.Columns.STATENUM).Equals.Value
            .EndQuery;

        #endregion

        #region LCState WORK TaskLists (Update)

        /// <summary>
        /// Returns full tasklist rows used as system work by a queue in the listed scopes whose
        /// FLAGS lacks IsSystemWork. DISTINCT gives one row per list even when several queues use
        /// it.
        /// </summary>
        static readonly IQuery _getSystemWorkTaskIdsWithWrongFlagQuery =
            Select.Distinct.Columns(tasklist.Columns.All).From<tasklist>()
                .InnerJoin<lcstate>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.DEFSYSTEMWORK)
                .Where.Column(lcstate.Columns.DEFSYSTEMWORK).GreaterThan.ConstantValue(0)
                .And.Column(lcstate.Columns.SCOPE).In.Values
                .And.Column(tasklist.Columns.FLAGS).FlagNotSet.ConstantValue(TaskListFlags.IsSystemWork)
                .OrderAscendingBy.Column(tasklist.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Replaces the whole FLAGS value of one list, with the flags first and then TASKLISTNUM.
        /// To add a missing bit, pass the current flags with that bit ORed in; passing the bit
        /// alone clears all the others.
        /// </summary>
        static readonly IModifierQuery<tasklist> _updateTaskListFlagQuery =
            Update<tasklist>.Set
                .Column(tasklist.Columns.FLAGS).Equals.Value
            .Where
                .Column(tasklist.Columns.TASKLISTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// Like the system work flag lookup, but for lists used as DEFUSERWORK that lack
        /// IsUserWork.
        /// </summary>
        static readonly IQuery _getUserWorkTaskIdsWithWrongFlagQuery =
            Select.Distinct.Columns(tasklist.Columns.All).From<tasklist>()
                .InnerJoin<lcstate>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.DEFUSERWORK)
                .Where.Column(lcstate.Columns.DEFUSERWORK).GreaterThan.ConstantValue(0)
                .And.Column(lcstate.Columns.SCOPE).In.Values
                .And.Column(tasklist.Columns.FLAGS).FlagNotSet.ConstantValue(TaskListFlags.IsUserWork)
                .OrderAscendingBy.Column(tasklist.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Like the system work flag lookup, but for lists used as LOADBALANCINGWORK that lack
        /// IsLoadBalancing.
        /// </summary>
        static readonly IQuery _getLBWorkTaskIdsWithWrongFlagQuery =
            Select.Distinct.Columns(tasklist.Columns.All).From<tasklist>()
                .InnerJoin<lcstate>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.LOADBALANCINGWORK)
                .Where.Column(lcstate.Columns.LOADBALANCINGWORK).GreaterThan.ConstantValue(0)
                .And.Column(lcstate.Columns.SCOPE).In.Values
                .And.Column(tasklist.Columns.FLAGS).FlagNotSet.ConstantValue(TaskListFlags.IsLoadBalancing)
                .OrderAscendingBy.Column(tasklist.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Returns queue rows ("oq") in the listed scopes whose system work list has a different
        /// SCOPE from the queue. The EXISTS subquery groups the rows ("iq") sharing the outer
        /// STATENUM by DEFSYSTEMWORK and requires a group of exactly one row.
        /// </summary>
        static readonly IQuery _getSystemWorkTasksWithInvalidScopeQuery =
            Select.Distinct.Columns(DatabaseColumn.Create("oq", lcstate.Columns.All)).From<lcstate>("oq")
                .InnerJoin<tasklist>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column("oq", lcstate.Columns.DEFSYSTEMWORK)
                .Where.Column("oq", lcstate.Columns.DEFSYSTEMWORK).GreaterThan.ConstantValue(0)
                .And.Column("oq", lcstate.Columns.SCOPE).In.Values
                .And.Column("oq", lcstate.Columns.SCOPE).NotEquals.Column(tasklist.Columns.SCOPE)
                .And
                .Exists(
                    Select.Columns(DatabaseColumn.Create("iq", lcstate.Columns.DEFSYSTEMWORK))
                        .From<lcstate>("iq")
                        .Where.Column("oq", lcstate.Columns.STATENUM).Equals.Column("iq", lcstate.Columns.STATENUM)
                        .GroupBy.Column("iq", lcstate.Columns.DEFSYSTEMWORK)
                        .Having.Column("iq", FunctionExtensions.SQLCountOf(lcstate.Columns.STATENUM)).Equals.ConstantValue(1))
                .OrderAscendingBy.Column("oq", lcstate.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Sets the SCOPE of one task list, with the scope first and then TASKLISTNUM.
        /// </summary>
        static readonly IModifierQuery<tasklist> _updateTaskListScopeQuery =
            Update<tasklist>.Set
                .Column(tasklist.Columns.SCOPE).Equals.Value
            .Where
                .Column(tasklist.Columns.TASKLISTNUM).Equals.Value
            .EndQuery;

        /// <summary>
        /// User work variant of the scope mismatch lookup, comparing on DEFUSERWORK.
        /// </summary>
        static readonly IQuery _getUserWorkTasksWithInvalidScopeQuery =
            Select.Distinct.Columns(DatabaseColumn.Create("oq", lcstate.Columns.All)).From<lcstate>("oq")
                .InnerJoin<tasklist>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column("oq", lcstate.Columns.DEFUSERWORK)
                .Where.Column("oq", lcstate.Columns.DEFUSERWORK).GreaterThan.ConstantValue(0)
                .And.Column("oq", lcstate.Columns.SCOPE).In.Values
                .And.Column("oq", lcstate.Columns.SCOPE).NotEquals.Column(tasklist.Columns.SCOPE)
                .And
                .Exists(
                    Select.Columns(DatabaseColumn.Create("iq", lcstate.Columns.DEFUSERWORK))
                        .From<lcstate>("iq")
                        .Where.Column("oq", lcstate.Columns.STATENUM).Equals.Column("iq", lcstate.Columns.STATENUM)
                        .GroupBy.Column("iq", lcstate.Columns.DEFUSERWORK)
                        .Having.Column("iq", FunctionExtensions.SQLCountOf(lcstate.Columns.STATENUM)).Equals.ConstantValue(1))
                .OrderAscendingBy.Column("oq", lcstate.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Load balancing variant of the scope mismatch lookup, comparing on LOADBALANCINGWORK.
        /// </summary>
        static readonly IQuery _getLBWorkTasksWithInvalidScopeQuery =
            Select.Distinct.Columns(DatabaseColumn.Create("oq", lcstate.Columns.All)).From<lcstate>("oq")
                .InnerJoin<tasklist>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column("oq", lcstate.Columns.LOADBALANCINGWORK)
                .Where.Column("oq", lcstate.Columns.LOADBALANCINGWORK).GreaterThan.ConstantValue(0)
                .And.Column("oq", lcstate.Columns.SCOPE).In.Values
                .And.Column("oq", lcstate.Columns.SCOPE).NotEquals.Column(tasklist.Columns.SCOPE)
                .And
                .Exists(
                    Select.Columns(DatabaseColumn.Create("iq", lcstate.Columns.LOADBALANCINGWORK))
                        .From<lcstate>("iq")
                        .Where.Column("oq", lcstate.Columns.STATENUM).Equals.Column("iq", lcstate.Columns.STATENUM)
                        .GroupBy.Column("iq", lcstate.Columns.LOADBALANCINGWORK)
                        .Having.Column("iq", FunctionExtensions.SQLCountOf(lcstate.Columns.STATENUM)).Equals.ConstantValue(1))
                .OrderAscendingBy.Column("oq", lcstate.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Subquery listing DEFSYSTEMWORK values held by more than one queue. It counts across all
        /// of lcstate, not per scope, and can include 0; the outer query filters both of those out.
        /// </summary>
        static readonly IQuery _getSystemWorkTaskIdsUsedInMultiQueuesQuery =
            Select.Columns(lcstate.Columns.DEFSYSTEMWORK)
                .From<lcstate>()
                .GroupBy.Column(lcstate.Columns.DEFSYSTEMWORK)
                .Having.Column(FunctionExtensions.SQLCountOf(lcstate.Columns.STATENUM)).GreaterThan.ConstantValue(1)
            .EndQuery;

        /// <summary>
        /// Returns every queue in the listed scopes whose positive DEFSYSTEMWORK is also held by
        /// another queue. Example: states 10 and 11 both hold list 40, so both rows come back,
        /// ordered by STATENUM. A queue outside the listed scopes still counts towards the share.
        /// </summary>
        static readonly IQuery _getSystemWorkTasksSharedByMultiQueuesQuery =
            Select.Distinct.Columns(lcstate.Columns.All).From<lcstate>()
                .InnerJoin<tasklist>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.DEFSYSTEMWORK)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                .And.Column(lcstate.Columns.DEFSYSTEMWORK).GreaterThan.ConstantValue(0)
                .And.Column(lcstate.Columns.DEFSYSTEMWORK).InQuery(_getSystemWorkTaskIdsUsedInMultiQueuesQuery)
                .OrderAscendingBy.Column(lcstate.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Subquery listing DEFUSERWORK values held by more than one queue, counted over the whole
        /// table.
        /// </summary>
        static readonly IQuery _getUserWorkTaskIdsUsedInMultiQueuesQuery =
            Select.Columns(lcstate.Columns.DEFUSERWORK)
                .From<lcstate>()
                .GroupBy.Column(lcstate.Columns.DEFUSERWORK)
                .Having.Column(FunctionExtensions.SQLCountOf(lcstate.Columns.STATENUM)).GreaterThan.ConstantValue(1)
            .EndQuery;

        /// <summary>
        /// Queues in the listed scopes sharing a positive DEFUSERWORK with another queue, ordered
        /// by STATENUM.
        /// </summary>
        static readonly IQuery _getUserWorkTasksSharedByMultiQueuesQuery =
            Select.Distinct.Columns(lcstate.Columns.All).From<lcstate>()
                .InnerJoin<tasklist>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.DEFUSERWORK)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                .And.Column(lcstate.Columns.DEFUSERWORK).GreaterThan.ConstantValue(0)
                .And.Column(lcstate.Columns.DEFUSERWORK).InQuery(_getUserWorkTaskIdsUsedInMultiQueuesQuery)
                .OrderAscendingBy.Column(lcstate.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Subquery listing LOADBALANCINGWORK values held by more than one queue, counted over the
        /// whole table.
        /// </summary>
        static readonly IQuery _getLBWorkTaskIdsUsedInMultiQueuesQuery =
            Select.Columns(lcstate.Columns.LOADBALANCINGWORK)
                .From<lcstate>()
                .GroupBy.Column(lcstate.Columns.LOADBALANCINGWORK)
                .Having.Column(FunctionExtensions.SQLCountOf(lcstate.Columns.STATENUM)).GreaterThan.ConstantValue(1)
            .EndQuery;

        /// <summary>
        /// Queues in the listed scopes sharing a positive LOADBALANCINGWORK with another queue,
        /// ordered by STATENUM.
        /// </summary>
        static readonly IQuery _getLBWorkTasksSharedByMultiQueuesQuery =
            Select.Distinct.Columns(lcstate.Columns.All).From<lcstate>()
                .InnerJoin<tasklist>().On.Column(tasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.LOADBALANCINGWORK)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                .And.Column(lcstate.Columns.LOADBALANCINGWORK).GreaterThan.ConstantValue(0)
                .And.Column(lcstate.Columns.LOADBALANCINGWORK).InQuery(_getLBWorkTaskIdsUsedInMultiQueuesQuery)
                .OrderAscendingBy.Column(lcstate.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Queues in the listed scopes whose system and user work slots hold the same positive list
        /// id. The &gt; 0 test keeps queues with both slots empty out of the result.
        /// </summary>
        static readonly IQuery _getQueuesSharingSystemWorkAndUserWorkQuery =
            Select.From<lcstate>()
                .Where.Column(lcstate.Columns.DEFSYSTEMWORK).GreaterThan.ConstantValue(0)
                    .And.Column(lcstate.Columns.DEFSYSTEMWORK).Equals.Column(lcstate.Columns.DEFUSERWORK)
                    .And.Column(lcstate.Columns.SCOPE).In.Values
                .OrderAscendingBy.Column(lcstate.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Queues whose system work and load balancing slots hold the same positive list id.
        /// </summary>
        static readonly IQuery _getQueuesSharingSystemWorkAndLBWorkQuery =
            Select.From<lcstate>()
                .Where.Column(lcstate.Columns.DEFSYSTEMWORK).GreaterThan.ConstantValue(0)
                    .And.Column(lcstate.Columns.DEFSYSTEMWORK).Equals.Column(lcstate.Columns.LOADBALANCINGWORK)
                    .And.Column(lcstate.Columns.SCOPE).In.Values
                .OrderAscendingBy.Column(lcstate.Columns.STATENUM).EndQuery;

        /// <summary>
        /// Queues whose user work and load balancing slots hold the same positive list id.
        /// </summary>
        static readonly IQuery _getQueuesSharingUserWorkAndLBWorkQuery =
            Select.From<lcstate>()
                .Where.Column(lcstate.Columns.DEFUSERWORK).GreaterThan.ConstantValue(0)
                    .And.Column(lcstate.Columns.DEFUSERWORK).Equals.Column(lcstate.Columns.LOADBALANCINGWORK)
                    .And.Column(lcstate.Columns.SCOPE).In.Values
                .OrderAscendingBy.Column(lcstate.Columns.STATENUM).EndQuery;

        #endregion

        #region LCStateXTaskList AdHoc TaskLists (Update)

        /// <summary>
        /// Finds ad hoc links (lcstatextasklist) whose list is also some queue's system work.
        /// lcstate is joined on DEFSYSTEMWORK, not STATENUM, so the queue returned can differ from
        /// the one owning the link. Each row carries the tasklist, link and lcstate columns.
        /// </summary>
        static readonly IQuery _getAdHocTasksUsedAsSystemWorkQuery =
            Select.Columns(tasklist.Columns.All, lcstatextasklist.Columns.All, lcstate.Columns.All)
                .From<lcstatextasklist>()
                .InnerJoin<tasklist>().On.Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
                .InnerJoin<lcstate>().On.Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.DEFSYSTEMWORK)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                .OrderAscendingBy.Column(lcstatextasklist.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Ad hoc links whose list is also some queue's user work, joined on DEFUSERWORK. The
        /// result has the same three-table row shape.
        /// </summary>
        static readonly IQuery _getAdHocTasksUsedAsUserWorkQuery =
            Select.Columns(tasklist.Columns.All, lcstatextasklist.Columns.All, lcstate.Columns.All)
                .From<lcstatextasklist>()
                .InnerJoin<tasklist>().On.Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
                .InnerJoin<lcstate>().On.Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.DEFUSERWORK)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                .OrderAscendingBy.Column(lcstatextasklist.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Ad hoc links whose list is also some queue's load balancing work, joined on
        /// LOADBALANCINGWORK.
        /// </summary>
        static readonly IQuery _getAdHocTasksUsedAsLBWorkQuery =
            Select.Columns(tasklist.Columns.All, lcstatextasklist.Columns.All, lcstate.Columns.All)
                .From<lcstatextasklist>()
                .InnerJoin<tasklist>().On.Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
                .InnerJoin<lcstate>().On.Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Column(lcstate.Columns.LOADBALANCINGWORK)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                .OrderAscendingBy.Column(lcstatextasklist.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Subquery listing ad hoc TASKLISTNUM values linked to queues of more than one distinct
        /// SCOPE. Example: list 55 linked to a scope 3 queue and a scope 9 queue gives 55. It has
        /// no scope filter of its own.
        /// </summary>
        static readonly IQuery _getAdHocTaskIDUsedInMultipleScopesQuery =
            Select.Columns(lcstatextasklist.Columns.TASKLISTNUM)
                .From<lcstatextasklist>()
                .InnerJoin<lcstate>().On.Column(lcstatextasklist.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .GroupBy.Column(lcstatextasklist.Columns.TASKLISTNUM)
                .Having.Column(FunctionExtensions.SQLDistinctCountOf(lcstate.Columns.SCOPE)).GreaterThan.ConstantValue(1).EndQuery;

        /// <summary>
        /// Returns the full joined rows, limited to the listed scopes, for ad hoc lists that span
        /// several scopes. Here lcstate is joined on STATENUM, so each row's queue is the link's
        /// own.
        /// </summary>
        static readonly IQuery _getAdHocTasksUsedInMultiLifeCyclesQuery =
            Select.Columns(tasklist.Columns.All, lcstatextasklist.Columns.All, lcstate.Columns.All)
                .From<lcstatextasklist>()
                .InnerJoin<tasklist>().On.Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
                .InnerJoin<lcstate>().On.Column(lcstatextasklist.Columns.STATENUM).Equals.Column(lcstate.Columns.STATENUM)
                .Where.Column(lcstate.Columns.SCOPE).In.Values
                    .And.Column(lcstatextasklist.Columns.TASKLISTNUM).InQuery(_getAdHocTaskIDUsedInMultipleScopesQuery)
                .OrderAscendingBy.Column(lcstatextasklist.Columns.TASKLISTNUM).EndQuery;

        /// <summary>
        /// Repoints one queue's ad hoc link from one list to another. The parameters are the new
        /// TASKLISTNUM, then STATENUM, then the old TASKLISTNUM; matching the old id leaves the
        /// queue's other ad hoc links alone.
        /// </summary>
        static readonly IModifierQuery<lcstatextasklist> _modifyQueueAdHocTaskIDQuery =
            Update<lcstatextasklist>.Set
                .Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Value
            .Where
                .Column(lcstatextasklist.Columns.STATENUM).Equals.Value
                .And.Column(lcstatextasklist.Columns.TASKLISTNUM).Equals.Value
            .EndQuery;

        #endregion

        #region LifeCycle Rows

        /// <summary>
        /// Returns every lifecycle row whose name occurs more than once in the whole table, ordered
        /// by LCNUM. Life cycle names have no scope, so the check is global.
        /// </summary>
        static readonly IQuery _getLifeCyclesContainingDuplicateNamesQuery =
            Select.From<lifecycle>().Where
                .Column(lifecycle.Columns.LIFECYCLENAME).InQuery(
                    Select.Columns(lifecycle.Columns.LIFECYCLENAME)
                        .From<lifecycle>()
                        .GroupBy.Column(lifecycle.Columns.LIFECYCLENAME)
                        .Having.Column(FunctionExtensions.SQLCountOf(lifecycle.Columns.LIFECYCLENAME)).GreaterThan.ConstantValue(1))
            .OrderAscendingBy.Column(lifecycle.Columns.LCNUM)
            .EndQuery;

        /// <summary>
        /// Reads every life cycle name, with no parameter.
        /// </summary>
        static readonly IQuery _isLifeCycleNameUnique =
            Select.Columns(lifecycle.Columns.LIFECYCLENAME)
                .From<lifecycle>()
            .EndQuery;

        /// <summary>
        /// Renames one life cycle, with the name first and then LCNUM.
        /// </summary>
        static readonly IModifierQuery<lifecycle> _renameLifeCyclesQuery =
            Update<lifecycle>.Set
                .Column(lifecycle.Columns.LIFECYCLENAME).Equals.Value
            .Where
                .Column(lifecycle.Columns.LCNUM).Equals.Value
            .EndQuery;

        #endregion

        #region LCState Rows

        /// <summary>
        /// Returns queues in one SCOPE (the parameter) that share their STATENAME with another
        /// queue of that scope. The NotEquals on STATENUM stops a row from matching itself.
        /// </summary>
        static readonly IQuery _getQueuesContainingDuplicateNamesQuery =
            Select.From<lcstate>().Where
                .Column(lcstate.Columns.SCOPE).Equals.Value
                .And.Exists(
                    Select.From<lcstate>("s2")
                        .Where.Column("s2", lcstate.Columns.STATENAME).Equals.Column(lcstate.Columns.STATENAME)
                            .And.Column("s2", lcstate.Columns.SCOPE).Equals.Column(lcstate.Columns.SCOPE)
                            .And.Column("s2", lcstate.Columns.STATENUM).NotEquals.Column(lcstate.Columns.STATENUM))
            .OrderAscendingBy.Column(lcstate.Columns.STATENUM)
            .EndQuery;

        /// <summary>
        /// Returns every queue in the same scope as the queue with the given STATENUM, including
        /// that queue itself.
        /// </summary>
        static readonly IQuery _isQueueNameUnique =
            Select.From<lcstate>()
                .Where.Column(lcstate.Columns.SCOPE).InQuery(
                    Select.Columns(lcstate.Columns.SCOPE)
                        .From<lcstate>()
                        .Where.Column(lcstate.Columns.STATENUM).Equals.Value)
            .EndQuery;

        /// <summary>
        /// Renames one queue, with the name first and then STATENUM.
        /// </summary>
        static readonly IModifierQuery<lcstate> _renameQueuesQuery =
            Update<lcstate>.Set
                .Column(lcstate.Columns.STATENAME).Equals.Value
            .Where
                .Column(lcstate.Columns.STATENUM).Equals.Value
            .EndQuery;

        #endregion

        #region Action Rows

        /// <summary>
        /// Returns actions in one SCOPE (the parameter) whose ACTIONNAME is repeated in that scope.
        /// The self-match is ruled out by ACTIONNUM.
        /// </summary>
        static readonly IQuery _getActionsScopedToLifeCycleContainingDuplicateNamesQuery =
            Select.From<action>().Where
                .Column(action.Columns.SCOPE).Equals.Value
                .And.Exists(
                    Select.From<action>("a2")
                        .Where.Column("a2", action.Columns.ACTIONNAME).Equals.Column(action.Columns.ACTIONNAME)
                            .And.Column("a2", action.Columns.SCOPE).Equals.Column(action.Columns.SCOPE)
                            .And.Column("a2", action.Columns.ACTIONNUM).NotEquals.Column(action.Columns.ACTIONNUM))
            .OrderAscendingBy.Column(action.Columns.ACTIONNUM)
            .EndQuery;

        /// <summary>
        /// Actions in ApiTaskScope with the given SUBSCOPE whose name repeats. The EXISTS compares
        /// only SCOPE, not SUBSCOPE, so a twin under another API task subscope also counts.
        /// </summary>
        static readonly IQuery _getActionsScopedToApiTaskContainingDuplicateNamesQuery =
            Select.From<action>().Where
                .Column(action.Columns.SCOPE).Equals.ConstantValue(Defaults.ApiTaskScope)
                    .And.Column(action.Columns.SUBSCOPE).Equals.Value
                .And.Exists(
                    Select.From<action>("a2")
                        .Where.Column("a2", action.Columns.ACTIONNAME).Equals.Column(action.Columns.ACTIONNAME)
                            .And.Column("a2", action.Columns.SCOPE).Equals.Column(action.Columns.SCOPE)
                            .And.Column("a2", action.Columns.ACTIONNUM).NotEquals.Column(action.Columns.ACTIONNUM))
            .OrderAscendingBy.Column(action.Columns.ACTIONNUM)
            .EndQuery;

        /// <summary>
        /// Actions in SystemTaskScope with the given SUBSCOPE whose name repeats anywhere in that
        /// scope, whatever the twin's subscope.
        /// </summary>
        static readonly IQuery _getActionsScopedToSystemTaskContainingDuplicateNamesQuery =
            Select.From<action>().Where
                .Column(action.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemTaskScope)
                    .And.Column(action.Columns.SUBSCOPE).Equals.Value
                .And.Exists(
                    Select.From<action>("a2")
                        .Where.Column("a2", action.Columns.ACTIONNAME).Equals.Column(action.Columns.ACTIONNAME)
                            .And.Column("a2", action.Columns.SCOPE).Equals.Column(action.Columns.SCOPE)
                            .And.Column("a2", action.Columns.ACTIONNUM).NotEquals.Column(action.Columns.ACTIONNUM))
            .OrderAscendingBy.Column(action.Columns.ACTIONNUM)
            .EndQuery;

        /// <summary>
        /// Actions in SystemEventScope with the given SUBSCOPE whose name repeats anywhere in that
        /// scope.
        /// </summary>
        static readonly IQuery _getActionsScopedToSystemEventContainingDuplicateNamesQuery =
            Select.From<action>().Where
                .Column(action.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemEventScope)
                    .And.Column(action.Columns.SUBSCOPE).Equals.Value
                .And.Exists(
                    Select.From<action>("a2")
                        .Where.Column("a2", action.Columns.ACTIONNAME).Equals.Column(action.Columns.ACTIONNAME)
                            .And.Column("a2", action.Columns.SCOPE).Equals.Column(action.Columns.SCOPE)
                            .And.Column("a2", action.Columns.ACTIONNUM).NotEquals.Column(action.Columns.ACTIONNUM))
            .OrderAscendingBy.Column(action.Columns.ACTIONNUM)
            .EndQuery;

        /// <summary>
        /// Returns every action sharing a scope with the action of the given ACTIONNUM, including
        /// that action itself.
        /// </summary>
        static readonly IQuery _isActionNameUnique =
            Select.From<action>()
                .Where.Column(action.Columns.SCOPE).InQuery(
                    Select.Columns(action.Columns.SCOPE)
                        .From<action>()
                        .Where.Column(action.Columns.ACTIONNUM).Equals.Value)
            .EndQuery;

        /// <summary>
        /// Renames one action, with the name first and then ACTIONNUM.
        /// </summary>
        static readonly IModifierQuery<action> _renameActionsQuery =
            Update<action>.Set
                .Column(action.Columns.ACTIONNAME).Equals.Value
            .Where
                .Column(action.Columns.ACTIONNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Rule Rows

        /// <summary>
        /// Returns rules in one SCOPE (the parameter) whose RULENAME repeats there, with the
        /// self-match ruled out by RULENUM.
        /// </summary>
        static readonly IQuery _getRulesScopedToLifeCycleContainingDuplicateNamesQuery =
            Select.From<ruletable>().Where
                .Column(ruletable.Columns.SCOPE).Equals.Value
                .And.Exists(
                    Select.From<ruletable>("r2")
                        .Where.Column("r2", ruletable.Columns.RULENAME).Equals.Column(ruletable.Columns.RULENAME)
                            .And.Column("r2", ruletable.Columns.SCOPE).Equals.Column(ruletable.Columns.SCOPE)
                            .And.Column("r2", ruletable.Columns.RULENUM).NotEquals.Column(ruletable.Columns.RULENUM))
            .OrderAscendingBy.Column(ruletable.Columns.RULENUM)
            .EndQuery;

        /// <summary>
        /// Rules in ApiTaskScope with the given SUBSCOPE whose name repeats anywhere in that scope.
        /// </summary>
        static readonly IQuery _getRulesScopedToApiTaskContainingDuplicateNamesQuery =
            Select.From<ruletable>().Where
                .Column(ruletable.Columns.SCOPE).Equals.ConstantValue(Defaults.ApiTaskScope)
                    .And.Column(ruletable.Columns.SUBSCOPE).Equals.Value
                .And.Exists(
                    Select.From<ruletable>("r2")
                        .Where.Column("r2", ruletable.Columns.RULENAME).Equals.Column(ruletable.Columns.RULENAME)
                            .And.Column("r2", ruletable.Columns.SCOPE).Equals.Column(ruletable.Columns.SCOPE)
                            .And.Column("r2", ruletable.Columns.RULENUM).NotEquals.Column(ruletable.Columns.RULENUM))
            .OrderAscendingBy.Column(ruletable.Columns.RULENUM)
            .EndQuery;

        /// <summary>
        /// Rules in SystemTaskScope with the given SUBSCOPE whose name repeats anywhere in that
        /// scope.
        /// </summary>
        static readonly IQuery _getRulesScopedToSystemTaskContainingDuplicateNamesQuery =
            Select.From<ruletable>().Where
                .Column(ruletable.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemTaskScope)
                    .And.Column(ruletable.Columns.SUBSCOPE).Equals.Value
                .And.Exists(
                    Select.From<ruletable>("r2")
                        .Where.Column("r2", ruletable.Columns.RULENAME).Equals.Column(ruletable.Columns.RULENAME)
                            .And.Column("r2", ruletable.Columns.SCOPE).Equals.Column(ruletable.Columns.SCOPE)
                            .And.Column("r2", ruletable.Columns.RULENUM).NotEquals.Column(ruletable.Columns.RULENUM))
            .OrderAscendingBy.Column(ruletable.Columns.RULENUM)
            .EndQuery;

        /// <summary>
        /// Rules in SystemEventScope with the given SUBSCOPE whose name repeats anywhere in that
        /// scope.
        /// </summary>
        static readonly IQuery _getRulesScopedToSystemEventContainingDuplicateNamesQuery =
            Select.From<ruletable>().Where
                .Column(ruletable.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemEventScope)
                    .And.Column(ruletable.Columns.SUBSCOPE).Equals.Value
                .And.Exists(
                    Select.From<ruletable>("r2")
                        .Where.Column("r2", ruletable.Columns.RULENAME).Equals.Column(ruletable.Columns.RULENAME)
                            .And.Column("r2", ruletable.Columns.SCOPE).Equals.Column(ruletable.Columns.SCOPE)
                            .And.Column("r2", ruletable.Columns.RULENUM).NotEquals.Column(ruletable.Columns.RULENUM))
            .OrderAscendingBy.Column(ruletable.Columns.RULENUM)
            .EndQuery;

        /// <summary>
        /// Returns every rule in the same scope as the rule with the given RULENUM, including that
        /// rule.
        /// </summary>
        static readonly IQuery _isRuleNameUnique =
            Select.From<ruletable>()
                .Where.Column(ruletable.Columns.SCOPE).InQuery(
                    Select.Columns(ruletable.Columns.SCOPE)
                        .From<ruletable>()
                        .Where.Column(ruletable.Columns.RULENUM).Equals.Value)
            .EndQuery;

        /// <summary>
        /// Renames one rule, with the name first and then RULENUM.
        /// </summary>
        static readonly IModifierQuery<ruletable> _renameRulesQuery =
            Update<ruletable>.Set
                .Column(ruletable.Columns.RULENAME).Equals.Value
            .Where
                .Column(ruletable.Columns.RULENUM).Equals.Value
            .EndQuery;

        #endregion

        #region TaskList Rows

        /// <summary>
        /// Returns task lists in one SCOPE whose name repeats within that scope. Names in
        /// Constants.DuplicateNamesToIgnore are skipped on the outer row, and because the twin must
        /// carry the same name, it is skipped too.
        /// </summary>
        static readonly IQuery _getTaskListsScopedToLifeCycleContainingDuplicateNamesQuery =
            Select.From<tasklist>().Where
                .Column(tasklist.Columns.SCOPE).Equals.Value
                    .And.Column(tasklist.Columns.TASKLISTNAME).NotIn.ConstantValues(Constants.DuplicateNamesToIgnore)
                .And.Exists(
                    Select.From<tasklist>("tl2")
                        .Where.Column("tl2", tasklist.Columns.TASKLISTNAME).Equals.Column(tasklist.Columns.TASKLISTNAME)
                            .And.Column("tl2", tasklist.Columns.SCOPE).Equals.Column(tasklist.Columns.SCOPE)
                            .And.Column("tl2", tasklist.Columns.TASKLISTNUM).NotEquals.Column(tasklist.Columns.TASKLISTNUM))
            .OrderAscendingBy.Column(tasklist.Columns.TASKLISTNUM)
            .EndQuery;

        /// <summary>
        /// Task lists in ApiTaskScope with the given SUBSCOPE, names outside the ignore list, whose
        /// name repeats anywhere in that scope.
        /// </summary>
        static readonly IQuery _getTaskListsScopedToApiTaskContainingDuplicateNamesQuery =
            Select.From<tasklist>().Where
                .Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Defaults.ApiTaskScope)
                .And.Column(tasklist.Columns.TASKLISTNAME).NotIn.ConstantValues(Constants.DuplicateNamesToIgnore)
                    .And.Column(tasklist.Columns.SUBSCOPE).Equals.Value
                .And.Exists(
                    Select.From<tasklist>("tl2")
                        .Where.Column("tl2", tasklist.Columns.TASKLISTNAME).Equals.Column(tasklist.Columns.TASKLISTNAME)
                            .And.Column("tl2", tasklist.Columns.SCOPE).Equals.Column(tasklist.Columns.SCOPE)
                            .And.Column("tl2", tasklist.Columns.TASKLISTNUM).NotEquals.Column(tasklist.Columns.TASKLISTNUM))
            .OrderAscendingBy.Column(tasklist.Columns.TASKLISTNUM)
            .EndQuery;

        /// <summary>
        /// Task lists in SystemTaskScope under the given SUBSCOPE whose name repeats in that scope.
        /// Rows whose SUBSCOPE equals their own TASKLISTNUM are excluded here;
        /// _getSystemTaskIdsContainingDuplicateNamesQuery selects exactly those rows.
        /// </summary>
        static readonly IQuery _getTaskListsScopedToSystemTaskContainingDuplicateNamesQuery =
            Select.From<tasklist>().Where
                .Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemTaskScope)
                    .And.Column(tasklist.Columns.SUBSCOPE).Equals.Value
                    .And.Column(tasklist.Columns.SUBSCOPE).NotEquals.Column(tasklist.Columns.TASKLISTNUM)
                    .And.Column(tasklist.Columns.TASKLISTNAME).NotIn.ConstantValues(Constants.DuplicateNamesToIgnore)
                .And.Exists(
                    Select.From<tasklist>("tl2")
                        .Where.Column("tl2", tasklist.Columns.TASKLISTNAME).Equals.Column(tasklist.Columns.TASKLISTNAME)
                            .And.Column("tl2", tasklist.Columns.SCOPE).Equals.Column(tasklist.Columns.SCOPE)
                            .And.Column("tl2", tasklist.Columns.TASKLISTNUM).NotEquals.Column(tasklist.Columns.TASKLISTNUM))
            .OrderAscendingBy.Column(tasklist.Columns.TASKLISTNUM)
            .EndQuery;

        /// <summary>
        /// Task lists in SystemEventScope with the given SUBSCOPE and a non-ignored name that
        /// repeats in that scope.
        /// </summary>
        static readonly IQuery _getTaskListsScopedToSystemEventContainingDuplicateNamesQuery =
            Select.From<tasklist>().Where
                .Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemEventScope)
                    .And.Column(tasklist.Columns.SUBSCOPE).Equals.Value
                .And.Column(tasklist.Columns.TASKLISTNAME).NotIn.ConstantValues(Constants.DuplicateNamesToIgnore)
                .And.Exists(
                    Select.From<tasklist>("tl2")
                        .Where.Column("tl2", tasklist.Columns.TASKLISTNAME).Equals.Column(tasklist.Columns.TASKLISTNAME)
                            .And.Column("tl2", tasklist.Columns.SCOPE).Equals.Column(tasklist.Columns.SCOPE)
                            .And.Column("tl2", tasklist.Columns.TASKLISTNUM).NotEquals.Column(tasklist.Columns.TASKLISTNUM))
            .OrderAscendingBy.Column(tasklist.Columns.TASKLISTNUM)
            .EndQuery;

        /// <summary>
        /// Returns every task list in the same scope as the list with the given TASKLISTNUM,
        /// including that list.
        /// </summary>
        static readonly IQuery _isTaskListNameUnique =
            Select.From<tasklist>()
                .Where.Column(tasklist.Columns.SCOPE).InQuery(
                    Select.Columns(tasklist.Columns.SCOPE)
                        .From<tasklist>()
                        .Where.Column(tasklist.Columns.TASKLISTNUM).Equals.Value)
            .EndQuery;

        /// <summary>
        /// Renames one task list, with the name first and then TASKLISTNUM.
        /// </summary>
        static readonly IModifierQuery<tasklist> _renameTaskListsQuery =
            Update<tasklist>.Set
                .Column(tasklist.Columns.TASKLISTNAME).Equals.Value
            .Where
                .Column(tasklist.Columns.TASKLISTNUM).Equals.Value
            .EndQuery;

        #endregion

        #region Timer Rows

        /// <summary>
        /// Returns timers in one SCOPE whose TIMERNAME repeats there, with the self-match ruled out
        /// by TIMERNUM.
        /// </summary>
        static readonly IQuery _getTimersContainingDuplicateNamesQuery =
            Select.From<lctimer>().Where
                .Column(lctimer.Columns.SCOPE).Equals.Value
                .And.Exists(
                    Select.From<lctimer>("t2")
                        .Where.Column("t2", lctimer.Columns.TIMERNAME).Equals.Column(lctimer.Columns.TIMERNAME)
                            .And.Column("t2", lctimer.Columns.SCOPE).Equals.Column(lctimer.Columns.SCOPE)
                            .And.Column("t2", lctimer.Columns.TIMERNUM).NotEquals.Column(lctimer.Columns.TIMERNUM))
            .OrderAscendingBy.Column(lctimer.Columns.TIMERNUM)
            .EndQuery;

        static readonly IQuery _isTimerNameUnique =
            Select.From<lctimer>()
                .Where.Column(lctimer.Columns.SCOPE).InQuery(
                    Select.Columns(lctimer.Columns.SCOPE)
                        .From<lctimer>()
                        .Where.Column(lctimer.Columns.TIMERNUM).Equals.Value)
            .EndQuery;

        /// <summary>
        /// Renames one timer, with the name first and then TIMERNUM.
        /// </summary>
        static readonly IModifierQuery<lctimer> _renameTimersQuery =
            Update<lctimer>.Set
                .Column(lctimer.Columns.TIMERNAME).Equals.Value
            .Where
                .Column(lctimer.Columns.TIMERNUM).Equals.Value
            .EndQuery;

        #endregion

        #region System Task

        /// <summary>
        /// Returns SystemTaskScope lists whose SUBSCOPE equals their own TASKLISTNUM, with a
        /// non-ignored name. The name count in the inner query runs over the whole tasklist table
        /// with no scope filter, so a same-named list in any scope makes a row qualify.
        /// </summary>
        static readonly IQuery _getSystemTaskIdsContainingDuplicateNamesQuery =
            Select.Distinct.From<tasklist>()
                .Where
                    .Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemTaskScope)
                    .And.Column(tasklist.Columns.SUBSCOPE).Equals.Column(tasklist.Columns.TASKLISTNUM)
                    .And.Column(tasklist.Columns.TASKLISTNAME).NotIn.ConstantValues(Constants.DuplicateNamesToIgnore)
                    .And.Column(tasklist.Columns.TASKLISTNAME).InQuery(
                        Select.Columns(tasklist.Columns.TASKLISTNAME)
                            .From<tasklist>()
                            .GroupBy.Column(tasklist.Columns.TASKLISTNAME)
                            .Having.Column(FunctionExtensions.SQLCountOf(tasklist.Columns.TASKLISTNAME)).GreaterThan.ConstantValue(1))
                .OrderAscendingBy.Column(tasklist.Columns.TASKLISTNUM)
                .EndQuery;

        /// <summary>
        /// Returns every task list in SystemTaskScope, with no parameter.
        /// </summary>
        static readonly IQuery _isSystemTaskNameUnique =
            Select.From<tasklist>()
                .Where.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemTaskScope)
            .EndQuery;

        /// <summary>
        /// Renames one system task list, with the name first and then TASKLISTNUM. It has the same
        /// shape as _renameTaskListsQuery.
        /// </summary>
        static readonly IModifierQuery<tasklist> _renameSystemTasksQuery =
            Update<tasklist>.Set
                .Column(tasklist.Columns.TASKLISTNAME).Equals.Value
            .Where
                .Column(tasklist.Columns.TASKLISTNUM).Equals.Value
            .EndQuery;

        #endregion

        #region System Events

        /// <summary>
        /// Returns wfevent rows with SCOPETYPE equal to SystemEventScope and a non-ignored name.
        /// The inner name count covers every wfevent row, whatever its SCOPETYPE. Rows are ordered
        /// by WFEVENTNUM.
        /// </summary>
        static readonly IQuery _getSystemEventIdsContainingDuplicateNamesQuery =
            Select.Distinct.From<wfevent>()
                .Where
                    .Column(wfevent.Columns.SCOPETYPE).Equals.ConstantValue(Defaults.SystemEventScope)
                    .And.Column(wfevent.Columns.WFEVENTNAME).NotIn.ConstantValues(Constants.DuplicateNamesToIgnore)
                    .And.Column(wfevent.Columns.WFEVENTNAME).InQuery(
                        Select.Columns(wfevent.Columns.WFEVENTNAME)
                            .From<wfevent>()
                            .GroupBy.Column(wfevent.Columns.WFEVENTNAME)
                            .Having.Column(FunctionExtensions.SQLCountOf(wfevent.Columns.WFEVENTNAME)).GreaterThan.ConstantValue(1))
                .OrderAscendingBy.Column(wfevent.Columns.WFEVENTNUM)
                .EndQuery;

        /// <summary>
        /// Returns every wfevent row, with no filter or parameter.
        /// </summary>
        static readonly IQuery _isSystemEventNameUnique =
            Select.From<wfevent>()
            .EndQuery;

        /// <summary>
        /// Renames one event, with the name first and then WFEVENTNUM.
        /// </summary>
        static readonly IModifierQuery<wfevent> _renameSystemEventsQuery =
            Update<wfevent>.Set
                .Column(wfevent.Columns.WFEVENTNAME).Equals.Value
            .Where
                .Column(wfevent.Columns.WFEVENTNUM).Equals.Value
            .EndQuery;

        #endregion

        #region TaskListXTask

        /// <summary>
        /// Returns (TASKLISTNUM, SEQNUM) pairs used by more than one link row, for lists whose
        /// SCOPE is in the list passed. ERRORSEQ rows are left out, so repeats of that value are
        /// never reported. Example: list 12 with sequence numbers 1, 2 and 2 gives (12, 2). Unlike
        /// the _LC queries above, SUBSCOPE is not filtered.
        /// </summary>
        static readonly IQuery _getTaskListsScopedToLifeCycleContainingDuplicateSequenceNumbersQuery =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM, tasklistxtask.Columns.SEQNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
                .Where.Column(tasklist.Columns.SCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.SEQNUM).NotEquals.ConstantValue(SEQUENCENUMBERS.ERRORSEQ)
                .GroupBy.Column(tasklistxtask.Columns.TASKLISTNUM).GroupBy.Column(tasklistxtask.Columns.SEQNUM)
                .Having.Column(FunctionExtensions.SQLCountOf(tasklistxtask.Columns.TASKLISTNUM)).GreaterThan.ConstantValue(1)
                    .And.Column(FunctionExtensions.SQLCountOf(tasklistxtask.Columns.SEQNUM)).GreaterThan.ConstantValue(1)
            .EndQuery;

        /// <summary>
        /// Duplicate sequence pairs for SystemTaskScope lists whose SUBSCOPE is in the list passed,
        /// excluding ERRORSEQ.
        /// </summary>
        static readonly IQuery _getTaskListsScopedToSystemTaskContainingDuplicateSequenceNumbersQuery =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM, tasklistxtask.Columns.SEQNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
                .Where.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemTaskScope)
                    .And.Column(tasklist.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.SEQNUM).NotEquals.ConstantValue(SEQUENCENUMBERS.ERRORSEQ)
                .GroupBy.Column(tasklistxtask.Columns.TASKLISTNUM).GroupBy.Column(tasklistxtask.Columns.SEQNUM)
                .Having.Column(FunctionExtensions.SQLCountOf(tasklistxtask.Columns.TASKLISTNUM)).GreaterThan.ConstantValue(1)
                    .And.Column(FunctionExtensions.SQLCountOf(tasklistxtask.Columns.SEQNUM)).GreaterThan.ConstantValue(1)
            .EndQuery;

        /// <summary>
        /// Duplicate sequence pairs for SystemEventScope lists whose SUBSCOPE is in the list
        /// passed.
        /// </summary>
        static readonly IQuery _getTaskListsScopedToSystemEventContainingDuplicateSequenceNumbersQuery =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM, tasklistxtask.Columns.SEQNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
                .Where.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Defaults.SystemEventScope)
                    .And.Column(tasklist.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.SEQNUM).NotEquals.ConstantValue(SEQUENCENUMBERS.ERRORSEQ)
                .GroupBy.Column(tasklistxtask.Columns.TASKLISTNUM).GroupBy.Column(tasklistxtask.Columns.SEQNUM)
                .Having.Column(FunctionExtensions.SQLCountOf(tasklistxtask.Columns.TASKLISTNUM)).GreaterThan.ConstantValue(1)
                    .And.Column(FunctionExtensions.SQLCountOf(tasklistxtask.Columns.SEQNUM)).GreaterThan.ConstantValue(1)
            .EndQuery;

        /// <summary>
        /// Duplicate sequence pairs for ApiTaskScope lists whose SUBSCOPE is in the list passed.
        /// </summary>
        static readonly IQuery _getTaskListsScopedToApiTaskContainingDuplicateSequenceNumbersQuery =
            Select.Distinct.Columns(tasklistxtask.Columns.TASKLISTNUM, tasklistxtask.Columns.SEQNUM)
                .From<tasklistxtask>().InnerJoin<tasklist>().On.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Column(tasklist.Columns.TASKLISTNUM)
                .Where.Column(tasklist.Columns.SCOPE).Equals.ConstantValue(Defaults.ApiTaskScope)
                    .And.Column(tasklist.Columns.SUBSCOPE).In.Values
                    .And.Column(tasklistxtask.Columns.SEQNUM).NotEquals.ConstantValue(SEQUENCENUMBERS.ERRORSEQ)
                .GroupBy.Column(tasklistxtask.Columns.TASKLISTNUM).GroupBy.Column(tasklistxtask.Columns.SEQNUM)
                .Having.Column(FunctionExtensions.SQLCountOf(tasklistxtask.Columns.TASKLISTNUM)).GreaterThan.ConstantValue(1)
                    .And.Column(FunctionExtensions.SQLCountOf(tasklistxtask.Columns.SEQNUM)).GreaterThan.ConstantValue(1)
                .EndQuery;

        /// <summary>
        /// Reads all link rows of one list in ascending SEQNUM order. This is the order to walk
        /// when assigning fresh sequence numbers.
        /// </summary>
        static readonly IQuery _getTaskListxTaskForTaskListIdQuery =
            Select.From<tasklistxtask>()
                .Where.Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Value
                .OrderAscendingBy.Column(tasklistxtask.Columns.SEQNUM)
            .EndQuery;

        /// <summary>
        /// Sets SEQNUM on one link row. The parameters are the new SEQNUM, then TASKLISTNUM,
        /// TASKNUM and FLAGS. FLAGS is part of the key because one list can hold an action, a rule
        /// and a sub-list with the same TASKNUM; without it, all three would get the same number.
        /// </summary>
        static readonly IModifierQuery<tasklistxtask> _resequenceTaskList =
            Update<tasklistxtask>.Set
                .Column(tasklistxtask.Columns.SEQNUM).Equals.Value
            .Where
                .Column(tasklistxtask.Columns.TASKLISTNUM).Equals.Value
                .And.Column(tasklistxtask.Columns.TASKNUM).Equals.Value
                .And.Column(tasklistxtask.Columns.FLAGS).Equals.Value
            .EndQuery;

        #endregion
        #endregion
    }
}
