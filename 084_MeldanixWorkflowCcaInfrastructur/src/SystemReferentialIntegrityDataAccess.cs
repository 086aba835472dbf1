using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
   internal partial class SystemReferentialIntegrityDataAccess : DataAccessBase, ISystemReferentialIntegrityDataAccess
   {
      private readonly string _dataSourceName;

      private static string SystemWorkName = "SystemWork";
      private static string UserWorkName = "UserWork";
      private static string LoadBalancingWorkName = "LoadBalancingWork";

      /// <summary>
      /// The three queue work queries differ only in their registered names. Each updates
      /// tasklistxtask.tasknum for rows whose tasklistnum is in an IN list.
      /// </summary>
      private static readonly IModifierQuery _modifyQueueSystemWorkQuery = new StandardModifierQuery(
         "RIQ_System_Queue_System_Task", typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN, "tasknum", QueryFieldConditionType.Equals);

      private static readonly IModifierQuery _modifyQueueUserWorkQuery = new StandardModifierQuery(
         "RIQ_System_Queue_User_Task", typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN, "tasknum", QueryFieldConditionType.Equals);

      private static readonly IModifierQuery _modifyQueueLBWorkQuery = new StandardModifierQuery(
         "RIQ_System_Queue_LB_Task", typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN, "tasknum", QueryFieldConditionType.Equals);

      private static readonly IQuery _getTaskListByIdQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_System_Get_Tasklist_By_Id", QueryType.Select, typeof(tasklist))
         .AddParameter(typeof(tasklist), "tasklistnum", QueryFieldConditionType.Equals)
         .Build();

      private static readonly IModifierQuery _updateTasklistNameAndFlagsQuery = new StandardModifierQuery(
         "RIQ_System_Update_Tasklist_NameAndFlags", typeof(tasklist), "name", "flags", QueryFieldConditionType.Equals, "tasklistnum", QueryFieldConditionType.Equals);

      private static readonly IQuery _getTaskListXTaskRowsByIdQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_System_Get_Tasklistxtask_For_Tasklist",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.Equals)
         .Build();

      /// <summary>
      /// Both child list columns of a rule are set in one update, keyed by rulenum. The deep copy
      /// uses it to point a duplicated rule at its copied fail and success lists.
      /// </summary>
      private static readonly IModifierQuery _modifyRuleChildTasksQuery = new StandardModifierQuery(
         "RIQ_System_Modify_RuleTasks", typeof(ruletable), new QueryFieldMapping("failactionlistnum", "childTasklistnum_Param1"), new QueryFieldMapping("succactionlistnum", "childTasklistnum_Param2"), QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals, "rulenum", QueryFieldConditionType.Equals);

      private static readonly IQuery _getDeletedActionIdsReferencedByActionPropsQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedActionProps_Get",
         QueryType.Select,
         typeof(actionprops))
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteOrphanedActionPropsQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedActionProps_Action", typeof(actionprops), "actionnum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedActionIdsReferencedByActionxKeyTypesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedActionxKeyTypes_Get_Action",
         QueryType.Select,
         typeof(actionxkeytype))
          .Distinct()
          .Build();

      private static readonly IModifierQuery _deleteOrphanedActionxKeyTypesQuery_Action = new StandardModifierQuery(
         "RIQ_DeleteOrphanedActionxKeyTypes_Action", typeof(actionxkeytype), "actionnum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedActionIdsReferencedByTaskListXTaskQuery_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_Action_GetIDs_LC",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "tasknum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedActionIdsReferencedByTaskListXTaskQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_Action_GetIDs",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "tasklistnum", new QueryFieldMapping("tasklist", "tasklistnum"), QueryFieldConditionType.Equals,
            new QueryFieldMapping("table", "tasktable"),
            QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "tasknum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteActionOrphanedTaskListXTaskQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedTaskListxTask_Action", typeof(tasklistxtask), "tasknum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedRuleIdsReferencedByRulePropsQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedRuleProps_Get",
         QueryType.Select,
         typeof(ruleprops))
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteOrphanedRulePropsQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedRuleProps_Rule", typeof(ruleprops), "rulenum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedRuleIdsReferencedByRulexKeyTypesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedRulexKeyTypes_Get_Rule",
         QueryType.Select,
         typeof(rulexkeytype))
          .Distinct()
          .Build();

      private static readonly IModifierQuery _deleteOrphanedRulexKeyTypesQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedRulexKeyTypes_Rule", typeof(rulexkeytype), "rulenum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedRuleIdsReferencedByTaskListXTaskQuery_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_Rule_GetIDs_LC",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "tasknum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedRuleIdsReferencedByTaskListXTaskQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_Rule_GetIDs",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "tasklistnum", new QueryFieldMapping("tasklist", "tasklistnum"), QueryFieldConditionType.Equals,
            new QueryFieldMapping("table", "tasktable"),
            QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "tasknum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteRuleOrphanedTaskListXTaskQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedTaskListxTask_Rule", typeof(tasklistxtask), "tasknum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedRuleIdsReferencedByLCTransitionsQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCTransitions_Rule",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecycletransition)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecycletransition), "rulenum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(),
            QueryFieldMapping.NullFieldMapping)
         .AddParameter(typeof(lifecycletransition), "rulenum", QueryFieldConditionType.IN, LogicalOperator.And, QueryFieldSortType.Unknown)
         .Distinct()
         .Build();

      /// <summary>
      /// The columns named here are set to null rather than deleted, so transitions survive with
      /// their rule reference cleared.
      /// </summary>
      private static readonly IModifierQuery _updateRuleOrphanedLCTransitionQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCTransitions_Rule", typeof(lifecycletransition), "rulenum", new QueryFieldMapping("rulenum", "null"), QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedKeyTypeIdsReferencedByActionxKeyTypesQuery_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedActionxKeyTypes_Get_KeyType_LC",
         QueryType.Select,
         typeof(actionxkeytype))
         .AddParameter(typeof(actionxkeytype), "keytypenum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedKeyTypeIdsReferencedByActionxKeyTypesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedActionxKeyTypes_Get_KeyType",
         QueryType.Select,
         typeof(actionxkeytype))
         .AddParameter(typeof(actionxkeytype), "scopenum", QueryFieldConditionType.Equals)
         .AddParameter(typeof(actionxkeytype), "keytypenum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteOrphanedActionxKeyTypesQuery_KeyType = new StandardModifierQuery(
         "RIQ_DeleteOrphanedActionxKeyTypes_KeyType", typeof(actionxkeytype), "keytypenum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedKeyTypeIdsReferencedByRulexKeyTypesQuery_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedRulexKeyTypes_Get_KeyType_LC",
         QueryType.Select,
         typeof(rulexkeytype))
         .AddParameter(typeof(rulexkeytype), "keytypenum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedKeyTypeIdsReferencedByRulexKeyTypesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedRulexKeyTypes_Get_KeyType",
         QueryType.Select,
         typeof(rulexkeytype))
         .AddParameter(typeof(rulexkeytype), "scopenum", QueryFieldConditionType.Equals)
         .AddParameter(typeof(rulexkeytype), "keytypenum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteOrphanedRulexKeyTypesQuery_KeyType = new StandardModifierQuery(
         "RIQ_DeleteOrphanedRulexKeyTypes_KeyType", typeof(rulexkeytype), "keytypenum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedLifeCycleIdsReferencedByLCXStatesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCXStates_Get",
         QueryType.Select,
         typeof(lifecyclexstate))
         .Distinct()
         .Build();

      /// <summary>
      /// A row matches if its life cycle is in the list or if either its current or previous state
      /// is in the list. The conditions are joined with Or.
      /// </summary>
      private static readonly IModifierQuery _deleteLifeCycleOrphanedLCXStatesQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCXStates_LifeCycle", typeof(lifecyclexstate), "lifecyclenum", QueryFieldConditionType.IN, LogicalOperator.Or,
         new QueryFieldMapping("currentstatenum", "lifecyclexstatenum"), new QueryFieldMapping("previousstatenum", "lifecyclexstatenum"), QueryFieldConditionType.IN,
         QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedQueueIdsReferencedByAdvancedStatesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedAdvancedStates_Get",
         QueryType.Select,
         typeof(priorityQueueAdvancedLifeCycleState))
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteOrphanedAdvancedStatesQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedAdvancedStates_Queue", typeof(priorityQueueAdvancedLifeCycleState), "tasklistnum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedQueueIdsReferencedByLCXStatesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCXStates_Get",
         QueryType.Select,
         typeof(lifecyclexstate))
         .Distinct()
         .Build();

      /// <summary>
      /// A row matches by queue number or by current or previous state number. The conditions are
      /// joined with Or.
      /// </summary>
      private static readonly IModifierQuery _deleteOrphanedQueueLCXStatesQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCXStates_Queue", typeof(lifecyclexstate), "queuenum", QueryFieldConditionType.IN, LogicalOperator.Or,
         new QueryFieldMapping("currentstatenum", "lifecyclexstatenum"), new QueryFieldMapping("previousstatenum", "lifecyclexstatenum"), QueryFieldConditionType.IN,
         QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedQueueIdsReferencedByLCStatesXTimerQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCStateXTimer_Get",
         QueryType.Select,
         typeof(lifecyclestatextimer))
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteOrphanedQueueLCStateXTimerQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCStateXTimer_Queue", typeof(lifecyclestatextimer), "queuenum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedQueueIdsReferencedByLCStateXTaskListQuery_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCStateXTasks_Get_LC",
         QueryType.Select,
         typeof(lifecyclestatextasklist))
         .AddParameter(typeof(lifecyclestatextasklist), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteQueueOrphanedLCStateXTaskListsQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCStateXTasks_Queue", typeof(lifecyclestatextasklist), "queuenum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedTimerIdsReferencedByLCStateXTimerQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCStateXTimer_Get",
         QueryType.Select,
         typeof(lifecyclestatextimer))
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteOrphanedTimerLCStateXTimersQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCStateXTimer_Timer", typeof(lifecyclestatextimer), "timernum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedTaskListIdsReferencedByLCStatesXTaskListQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCStateXTasks_Get_TaskList",
         QueryType.Select,
         typeof(lifecyclestatextasklist))
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteTaskListOrphanedLCStateXTaskListsQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCStateXTasks_TaskList", typeof(lifecyclestatextasklist), "tasklistnum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Action_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_TaskList_GetIDs_Action_LC",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "table", "table", QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Rule_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_TaskList_GetIDs_Rule_LC",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "table", "table", QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_ChildTaskList_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_TaskList_GetIDs_ChildTaskList_LC",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "table", "table", QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Action = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_TaskList_GetIDs_Action",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "primarytasklistnum", new QueryFieldMapping("tasklist", "tasklistnum"), QueryFieldConditionType.Equals,
            new QueryFieldMapping("table", "tasktable"),
            QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "childtasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Rule = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_TaskList_GetIDs_Rule",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "primarytasklistnum", new QueryFieldMapping("tasklist", "tasklistnum"), QueryFieldConditionType.Equals,
            new QueryFieldMapping("table", "tasktable"),
            QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "childtasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedTaskListIdsReferencedByTaskListXTaskQuery_ChildTaskList = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_TaskList_GetIDs_ChildTaskList",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "primarytasklistnum", new QueryFieldMapping("tasklist", "tasklistnum"), QueryFieldConditionType.Equals,
            new QueryFieldMapping("table", "tasktable"),
            QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "childtasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteTaskListOrphanedTaskListXTaskQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedTaskListxTask_TaskList", typeof(tasklistxtask), "childtasklistnum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedChildTaskListIdsReferencedByTaskListXTaskQuery_LC = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_ChildTaskList_GetIDs_LC",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getDeletedChildTaskListIdsReferencedByTaskListXTaskQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedTaskListxTask_ChildTaskList_GetIDs",
         QueryType.Select,
         typeof(tasklistxtask))
         .AddParameter(typeof(tasklistxtask), "childtasklistnum", new QueryFieldMapping("tasklist", "tasklistnum"), QueryFieldConditionType.Equals,
            new QueryFieldMapping("table", "tasktable"),
            QueryFieldConditionType.Equals)
         .AddParameter(typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _deleteChildTaskListOrphanedTaskListXTaskQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedTaskListxTask_ChildTaskList", typeof(tasklistxtask), "tasklistnum", QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedPreTransTaskIdsReferencedByLCTransitionsQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCTransitions_PreTransTask",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecycletransition)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecycletransition), "pretransactionlistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(),
            QueryFieldMapping.NullFieldMapping)
         .AddParameter(typeof(lifecycletransition), "pretransactionlistnum", QueryFieldConditionType.IN, LogicalOperator.And, QueryFieldSortType.Unknown)
         .Distinct()
         .Build();

      /// <summary>
      /// As with rules, the pre-transition list reference is nulled instead of deleting the
      /// transition row.
      /// </summary>
      private static readonly IModifierQuery _updatePreTransTaskOrphanedLCTransitionQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCTransitions_PreTransTask", typeof(lifecycletransition), "pretransactionlistnum", new QueryFieldMapping("pretransactionlistnum", "null"), QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedPostTransTaskIdsReferencedByLCTransitionsQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCTransitions_PostTransTask",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecycletransition)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecycletransition), "posttransactionlistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(),
            QueryFieldMapping.NullFieldMapping)
         .AddParameter(typeof(lifecycletransition), "posttransactionlistnum", QueryFieldConditionType.IN, LogicalOperator.And, QueryFieldSortType.Unknown)
         .Distinct()
         .Build();

      /// <summary>
      /// The post-transition list reference is nulled in the same way, and the transition row is
      /// kept.
      /// </summary>
      private static readonly IModifierQuery _updatePostTransTaskOrphanedLCTransitionQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCTransitions_PostTransTask", typeof(lifecycletransition), "posttransactionlistnum", new QueryFieldMapping("posttransactionlistnum", "null"), QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedSystemWorkTaskIdsReferencedByLCStateQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCState_SystemWorkTask",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "systemworktasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(),
            QueryFieldMapping.NullFieldMapping)
         .AddParameter(typeof(lifecyclexstate), "systemworktasklistnum", QueryFieldConditionType.IN, LogicalOperator.And, QueryFieldSortType.Unknown)
         .Distinct()
         .Build();

      /// <summary>
      /// Life cycle state rows keep existing. Only their system work list reference is cleared.
      /// </summary>
      private static readonly IModifierQuery _updateSystemWorkTaskOrphanedLCStateQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCState_SystemWorkTask", typeof(lifecyclexstate), "systemworktasklistnum", new QueryFieldMapping("systemworktasklistnum", "null"), QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedUserWorkTaskIdsReferencedByLCStateQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCState_UserWorkTask",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "userworktasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(),
            QueryFieldMapping.NullFieldMapping)
         .AddParameter(typeof(lifecyclexstate), "userworktasklistnum", QueryFieldConditionType.IN, LogicalOperator.And, QueryFieldSortType.Unknown)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _updateUserWorkTaskOrphanedLCStateQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCState_UserWorkTask", typeof(lifecyclexstate), "userworktasklistnum", new QueryFieldMapping("userworktasklistnum", "null"), QueryFieldConditionType.IN);

      private static readonly IQuery _getDeletedLBWorkTaskIdsReferencedByLCStateQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_DeleteOrphanedLCState_LBWorkTask",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(),
            QueryFieldMapping.NullFieldMapping)
         .AddParameter(typeof(lifecyclexstate), "loadbalancingtasklistnum", QueryFieldConditionType.IN, LogicalOperator.And, QueryFieldSortType.Unknown)
         .Distinct()
         .Build();

      private static readonly IModifierQuery _updateLBWorkTaskOrphanedLCStateQuery = new StandardModifierQuery(
         "RIQ_DeleteOrphanedLCState_LBWorkTask", typeof(lifecyclexstate), "loadbalancingtasklistnum", new QueryFieldMapping("loadbalancingtasklistnum", "null"), QueryFieldConditionType.IN);

      private static readonly IQuery _getSystemWorkTaskIdsWithWrongFlagQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_SystemWorkTasksWithWrongFlag",
         QueryType.Select,
         new QueryEntityBuilder(typeof(tasklist)),
         new QueryEntityBuilder(typeof(priorityQueueAdvancedLifeCycleState)),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(tasklist), "tasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(priorityQueueAdvancedLifeCycleState), "tasklistnum"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(tasklist), "tasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "systemworktasklistnum"))
         .AddParameter(typeof(tasklist), "flags", QueryFieldConditionType.Equals)
         .Distinct()
         .Build();

      /// <summary>
      /// One flags value is written to every task list whose number is in the IN list.
      /// </summary>
      private static readonly IModifierQuery _updateTaskListFlagQuery = new StandardModifierQuery(
         "RIQ_SystemWorkTasksWithWrongFlag", typeof(tasklist), "flags", QueryFieldConditionType.Equals, QueryFieldConditionType.IN);

      private static readonly IQuery _getUserWorkTaskIdsWithWrongFlagQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_UserWorkTasksWithWrongFlag",
         QueryType.Select,
         new QueryEntityBuilder(typeof(tasklist)),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(tasklist), "tasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "userworktasklistnum"))
         .AddParameter(typeof(tasklist), "flags", QueryFieldConditionType.Equals)
         .Distinct()
         .Build();

      private static readonly IQuery _getLBWorkTaskIdsWithWrongFlagQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_LBWorkTasksWithWrongFlag",
         QueryType.Select,
         new QueryEntityBuilder(typeof(tasklist)),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(tasklist), "tasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum"))
         .AddParameter(typeof(tasklist), "flags", QueryFieldConditionType.Equals)
         .Distinct()
         .Build();

      private static readonly IQuery _getSystemWorkTasksWithInvalidScopeQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_SystemWorkTasksWithInvalidScope",
         QueryType.Select,
         new QueryEntityBuilder(typeof(tasklist)),
         new QueryEntityBuilder(typeof(priorityQueueAdvancedLifeCycleState)),
         new QueryEntityBuilder(typeof(lifecyclexstate)),
         new QueryEntityBuilder(typeof(lifecycle)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(tasklist), "tasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(priorityQueueAdvancedLifeCycleState), "tasklistnum"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(tasklist), "tasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "systemworktasklistnum"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "lifecyclenum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecycle), "lifecyclenum"))
         .AddParameter(typeof(tasklist), "scope", "desiredScope_LifeCycle", QueryFieldConditionType.IN, LogicalOperator.Or)
         .AddParameter(typeof(tasklist), "subscope", QueryFieldConditionType.Equals, LogicalOperator.Or)
         .AddParameter(typeof(lifecycle), "othertype", QueryFieldConditionType.Equals, LogicalOperator.Or)
         .Distinct()
         .Build();

      /// <summary>
      /// Scope and subscope are written together to every task list in the IN list.
      /// </summary>
      private static readonly IModifierQuery _updateTaskListScopeQuery = new StandardModifierQuery(
         "RIQ_TasksWithInvalidScope", typeof(tasklist), "scope", "subscope", QueryFieldConditionType.Equals, QueryFieldConditionType.Equals, QueryFieldConditionType.IN);

      private static readonly IQuery _getUserWorkTasksWithInvalidScopeQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_UserWorkTasksWithInvalidScope",
         QueryType.Select,
         new QueryEntityBuilder(typeof(tasklist)),
         new QueryEntityBuilder(typeof(lifecyclexstate)),
         new QueryEntityBuilder(typeof(lifecycle)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(tasklist), "tasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "userworktasklistnum"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "lifecyclenum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecycle), "lifecyclenum"))
         .AddParameter(typeof(tasklist), "scope", "desiredScope_LifeCycle", QueryFieldConditionType.IN, LogicalOperator.Or)
         .AddParameter(typeof(tasklist), "subscope", QueryFieldConditionType.Equals, LogicalOperator.Or)
         .AddParameter(typeof(lifecycle), "othertype", QueryFieldConditionType.Equals, LogicalOperator.Or)
         .Distinct()
         .Build();

      private static readonly IQuery _getLBWorkTasksWithInvalidScopeQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_LBWorkTasksWithInvalidScope",
         QueryType.Select,
         new QueryEntityBuilder(typeof(tasklist)),
         new QueryEntityBuilder(typeof(lifecyclexstate)),
         new QueryEntityBuilder(typeof(lifecycle)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(tasklist), "tasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "lifecyclenum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecycle), "lifecyclenum"))
         .AddParameter(typeof(tasklist), "scope", "desiredScope_LifeCycle", QueryFieldConditionType.IN, LogicalOperator.Or)
         .AddParameter(typeof(tasklist), "subscope", QueryFieldConditionType.Equals, LogicalOperator.Or)
         .AddParameter(typeof(lifecycle), "othertype", QueryFieldConditionType.Equals, LogicalOperator.Or)
         .Distinct()
         .Build();

      private static readonly IQuery _getSystemWorkTaskIdsUsedInMultiQueuesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_SystemWorkTasksUsedInMultiQueues",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "lifecyclenum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping())
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "queuenum"),
            QueryFieldConditionType.NotEquals,
            new QueryFieldMapping())
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "systemworktasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping())
         .Distinct()
         .Build();

      private static readonly IQuery _getSystemWorkTasksSharedByMultiQueuesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_SystemWorkTasksUsedInMultiQueues_GetTakLists",
         QueryType.Select,
         new QueryEntityBuilder(typeof(lifecyclexstate)),
         new QueryEntityBuilder(typeof(tasklist)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "systemworktasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(tasklist), "tasklistnum"))
         .AddParameter(typeof(tasklist), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getUserWorkTaskIdsUsedInMultiQueuesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_UserWorkTasksUsedInMultiQueues",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "lifecyclenum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping())
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "queuenum"),
            QueryFieldConditionType.NotEquals,
            new QueryFieldMapping())
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "userworktasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping())
         .Distinct()
         .Build();

      private static readonly IQuery _getUserWorkTasksSharedByMultiQueuesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_UserWorkTasksUsedInMultiQueues_GetTakLists",
         QueryType.Select,
         new QueryEntityBuilder(typeof(lifecyclexstate)),
         new QueryEntityBuilder(typeof(tasklist)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "userworktasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(tasklist), "tasklistnum"))
         .AddParameter(typeof(tasklist), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getLBWorkTaskIdsUsedInMultiQueuesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_LBWorkTasksUsedInMultiQueues",
         QueryType.Select,
         new QueryEntityBuilder(),
         new QueryEntityBuilder(typeof(lifecyclexstate)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "lifecyclenum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping())
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "queuenum"),
            QueryFieldConditionType.NotEquals,
            new QueryFieldMapping())
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping())
         .Distinct()
         .Build();

      private static readonly IQuery _getLBWorkTasksSharedByMultiQueuesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_LBWorkTasksUsedInMultiQueues_GetTakLists",
         QueryType.Select,
         new QueryEntityBuilder(typeof(lifecyclexstate)),
         new QueryEntityBuilder(typeof(tasklist)))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(tasklist), "tasklistnum"))
         .AddParameter(typeof(tasklist), "tasklistnum", QueryFieldConditionType.IN)
         .Distinct()
         .Build();

      private static readonly IQuery _getQueuesSharingSystemWorkAndUserWorkQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_QueuesUsingSW_UQ_Tasklists",
         QueryType.Select,
         new QueryEntityBuilder(typeof(lifecyclexstate), "lcStates_SW"),
         new QueryEntityBuilder(typeof(lifecyclexstate), "lcStates_UW"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "systemworktasklistnum", "lcStates_SW"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "userworktasklistnum", "lcStates_UW"))
         .AddParameter(typeof(lifecyclexstate), "queuenum", "lcStates_SW", QueryFieldConditionType.IN)
         .Build();

      private static readonly IQuery _getQueuesSharingSystemWorkAndLBWorkQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_QueuesUsingSW_LBW_Tasklists",
         QueryType.Select,
         new QueryEntityBuilder(typeof(lifecyclexstate), "lcStates_SW"),
         new QueryEntityBuilder(typeof(lifecyclexstate), "lcStates_LBW"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "systemworktasklistnum", "lcStates_SW"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum", "lcStates_LBW"))
         .AddParameter(typeof(lifecyclexstate), "queuenum", "lcStates_SW", QueryFieldConditionType.IN)
         .Build();

      private static readonly IQuery _getQueuesSharingUserWorkAndLBWorkQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_QueuesUsingUQ_LBW_Tasklists",
         QueryType.Select,
         new QueryEntityBuilder(typeof(lifecyclexstate), "lcStates_UW"),
         new QueryEntityBuilder(typeof(lifecyclexstate), "lcStates_LBW"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "userworktasklistnum", "lcStates_UW"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum", "lcStates_LBW"))
         .AddParameter(typeof(lifecyclexstate), "queuenum", "lcStates_UW", QueryFieldConditionType.IN)
         .Build();

      private static readonly IQuery _getAdHocTasksUsedAsSystemWorkQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_SystemWorkScoppedAdHocTasks",
         QueryType.Select,
         new QueryEntityBuilder())
         .AddParameter(typeof(lifecyclexstate), "scopenum", QueryFieldConditionType.Equals)
         .AddParameter(typeof(lifecyclexstate), "scope", QueryFieldConditionType.Equals)
         .Distinct()
         .Build();

      private static readonly IQuery _getAdHocTasksUsedAsUserWorkQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_UserWorkScoppedAdHocTasks",
         QueryType.Select,
         new QueryEntityBuilder())
         .AddParameter(typeof(lifecyclexstate), "scopenum", QueryFieldConditionType.Equals)
         .AddParameter(typeof(lifecyclexstate), "scope", QueryFieldConditionType.Equals)
         .Distinct()
         .Build();

      private static readonly IQuery _getAdHocTasksUsedAsLBWorkQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_LBWorkScoppedAdHocTasks",
         QueryType.Select,
         new QueryEntityBuilder())
         .AddParameter(typeof(lifecyclexstate), "scopenum", QueryFieldConditionType.Equals)
         .AddParameter(typeof(lifecyclexstate), "scope", QueryFieldConditionType.Equals)
         .Distinct()
         .Build();

      private static readonly IQuery _getAdHocTaskIDUsedInMultipleScopesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_Lok",
            QueryType.Select,
            new QueryEntityBuilder(),
            new QueryEntityBuilder(typeof(lifecyclexstate)))
                .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping())
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "queuenum"),
            QueryFieldConditionType.NotEquals,
            new QueryFieldMapping())
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping())
            .Distinct()
            .Build();

      private static readonly IQuery _getAdHocTasksUsedInMultiLifeCyclesQuery = StaticQueryBuilder.BuildQuery(
         "RIQ_LCScoppedAdHocTasks",
         QueryType.Select,
         new QueryEntityBuilder(typeof(lifecyclexstate), "a"),
         new QueryEntityBuilder(typeof(lifecyclexstate), "b"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "lifecyclenum", "a"),
            QueryFieldConditionType.NotEquals,
            new QueryFieldMapping(typeof(lifecyclexstate), "lifecyclenum", "b"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "queuenum", "a"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "queuenum", "b"))
         .AddComparisonJoin(new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum", "a"),
            QueryFieldConditionType.Equals,
            new QueryFieldMapping(typeof(lifecyclexstate), "loadbalancingtasklistnum", "b"))
         .Distinct()
         .Build();

      private static readonly IModifierQuery _modifyQueueAdHocTaskIDQuery = new StandardModifierQuery(
         "RIQ_System_Queue_Task", typeof(lifecyclexstate), "loadbalancingtasklistnum", QueryFieldConditionType.Equals, "queuenum", QueryFieldConditionType.Equals);

      private static readonly IQuery _getLifeCyclesContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_LifeCycles", QueryType.Select, typeof(lifecycle))
            .Distinct()
            .Build();

      private static readonly IQuery _isLifeCycleNameUnique =
      StaticQueryBuilder.BuildQuery("RIQ_System_Is_Life_Cycle_Name_Unique", QueryType.Select, typeof(lifecycle))
      .AddParameter(typeof(lifecycle), "lifecyclenum", QueryFieldConditionType.NotEquals)
      .AddParameter(typeof(lifecycle), "name", QueryFieldConditionType.Equals)
      .Build();

      private static readonly IModifierQuery _renameLifeCyclesQuery = new StandardModifierQuery(
      "RIQ_System_Modify_LifeCycles", typeof(lifecycle), "name", QueryFieldConditionType.Equals, "lifecyclenum", QueryFieldConditionType.Equals);

      private static readonly IQuery _getQueuesContainingDuplicateNamesQuery =
      StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Queues", QueryType.Select, typeof(priorityqueue))
         .Distinct()
         .Build();

      private static readonly IQuery _isQueueNameUnique =
      StaticQueryBuilder.BuildQuery("RIQ_System_Is_Queue_Name_Unique", QueryType.Select, typeof(priorityqueue))
      .AddParameter(typeof(priorityqueue), "tasklistnum", QueryFieldConditionType.NotEquals)
      .AddParameter(typeof(priorityqueue), "name", QueryFieldConditionType.Equals)
      .Build();

      private static readonly IModifierQuery _renameQueuesQuery = new StandardModifierQuery(
      "RIQ_System_Modify_Queues", typeof(priorityqueue), "name", QueryFieldConditionType.Equals, "tasklistnum", QueryFieldConditionType.Equals);

      private static readonly IQuery _getActionsScopedToLifeCycleContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Actions_Scoped_To_LifeCycle", QueryType.Select, typeof(action))
            .AddParameter(typeof(action), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getActionsScopedToApiTaskContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Actions_Scoped_To_ApiTask", QueryType.Select, typeof(action))
            .AddParameter(typeof(action), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getActionsScopedToSystemTaskContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Actions_Scoped_To_SystemTask", QueryType.Select, typeof(action))
            .AddParameter(typeof(action), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getActionsScopedToSystemEventContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Actions_Scoped_To_SystemEvent", QueryType.Select, typeof(action))
            .AddParameter(typeof(action), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _isActionNameUnique =
      StaticQueryBuilder.BuildQuery("RIQ_System_Is_Action_Name_Unique", QueryType.Select, typeof(action))
      .AddParameter(typeof(action), "actionnum", QueryFieldConditionType.NotEquals)
      .AddParameter(typeof(action), "scopenum", QueryFieldConditionType.Equals)
      .AddParameter(typeof(action), "name", QueryFieldConditionType.Equals)
      .Build();

      private static readonly IModifierQuery _renameActionsQuery = new StandardModifierQuery(
      "RIQ_System_Modify_Actions", typeof(action), "name", QueryFieldConditionType.Equals, "actionnum", QueryFieldConditionType.Equals);

      private static readonly IQuery _getRulesScopedToLifeCycleContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Rules_Scoped_To_LifeCycle", QueryType.Select, typeof(ruletable))
            .AddParameter(typeof(ruletable), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getRulesScopedToApiTaskContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Rules_Scoped_To_ApiTask", QueryType.Select, typeof(ruletable))
            .AddParameter(typeof(ruletable), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getRulesScopedToSystemTaskContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Rules_Scoped_To_SystemTask", QueryType.Select, typeof(ruletable))
            .AddParameter(typeof(ruletable), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getRulesScopedToSystemEventContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Rules_Scoped_To_SystemEvent", QueryType.Select, typeof(ruletable))
            .AddParameter(typeof(ruletable), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _isRuleNameUnique =
      StaticQueryBuilder.BuildQuery("RIQ_System_Is_Rule_Name_Unique", QueryType.Select, typeof(ruletable))
      .AddParameter(typeof(ruletable), "rulenum", QueryFieldConditionType.NotEquals)
      .AddParameter(typeof(ruletable), "scopenum", QueryFieldConditionType.Equals)
      .AddParameter(typeof(ruletable), "name", QueryFieldConditionType.Equals)
      .Build();

      private static readonly IModifierQuery _renameRulesQuery = new StandardModifierQuery(
      "RIQ_System_Modify_Rules", typeof(ruletable), "name", QueryFieldConditionType.Equals, "rulenum", QueryFieldConditionType.Equals);


      private static readonly IQuery _getTaskListsScopedToLifeCycleContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_TaskLists_Scoped_To_LifeCycle", QueryType.Select, typeof(tasklist))
            .AddParameter(typeof(tasklist), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getTaskListsScopedToApiTaskContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_TaskLists_Scoped_To_ApiTask", QueryType.Select, typeof(tasklist))
            .AddParameter(typeof(tasklist), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getTaskListsScopedToSystemTaskContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_TaskLists_Scoped_To_SystemTask", QueryType.Select, typeof(tasklist))
            .AddParameter(typeof(tasklist), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _getTaskListsScopedToSystemEventContainingDuplicateNamesQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_TaskLists_Scoped_To_SystemEvent", QueryType.Select, typeof(tasklist))
            .AddParameter(typeof(tasklist), "scope", QueryFieldConditionType.Equals)
            .Build();

      private static readonly IQuery _isTaskListNameUnique =
      StaticQueryBuilder.BuildQuery("RIQ_System_Is_Task_List_Name_Unique", QueryType.Select, typeof(tasklist))
      .AddParameter(typeof(tasklist), "tasklistnum", QueryFieldConditionType.NotEquals)
      .AddParameter(typeof(tasklist), "scopenum", QueryFieldConditionType.Equals)
      .AddParameter(typeof(tasklist), "name", QueryFieldConditionType.Equals)
      .Build();

      private static readonly IModifierQuery _renameTaskListsQuery = new StandardModifierQuery(
      "RIQ_System_Modify_TaskLists", typeof(tasklist), "name", QueryFieldConditionType.Equals, "tasklistnum", QueryFieldConditionType.Equals);

      private static readonly IQuery _getTimersContainingDuplicateNamesQuery =
      StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_Timers", QueryType.Select, typeof(timer))
         .Distinct()
         .Build();

      private static readonly IQuery _isTimerNameUnique =
      StaticQueryBuilder.BuildQuery("RIQ_System_Is_Timer_Name_Unique", QueryType.Select, typeof(timer))
      .AddParameter(typeof(timer), "timernum", QueryFieldConditionType.NotEquals)
      .AddParameter(typeof(timer), "name", QueryFieldConditionType.Equals)
      .Build();

      private static readonly IModifierQuery _renameTimersQuery = new StandardModifierQuery(
      "RIQ_System_Modify_Timers", typeof(timer), "name", QueryFieldConditionType.Equals, "timernum", QueryFieldConditionType.Equals);


      private static readonly IQuery _getSystemTaskIdsContainingDuplicateNamesQuery =
      StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_SystemTasks", QueryType.Select, typeof(systemtask))
         .Distinct()
         .Build();

      private static readonly IQuery _isSystemTaskNameUnique =
      StaticQueryBuilder.BuildQuery("RIQ_System_Is_System_Task_Name_Unique", QueryType.Select, typeof(systemtask))
      .AddParameter(typeof(systemtask), "systemtasknum", QueryFieldConditionType.NotEquals)
      .AddParameter(typeof(systemtask), "name", QueryFieldConditionType.Equals)
      .Build();

      private static readonly IModifierQuery _renameSystemTasksQuery = new StandardModifierQuery(
      "RIQ_System_Modify_SystemTasks", typeof(systemtask), "name", QueryFieldConditionType.Equals, "systemtasknum", QueryFieldConditionType.Equals);


      private static readonly IQuery _getSystemEventIdsContainingDuplicateNamesQuery =
      StaticQueryBuilder.BuildQuery("RIQ_System_Get_Duplicate_SystemEvents", QueryType.Select, typeof(systemevent))
         .Distinct()
         .Build();

      private static readonly IQuery _isSystemEventNameUnique =
      StaticQueryBuilder.BuildQuery("RIQ_System_Is_System_Event_Name_Unique", QueryType.Select, typeof(systemevent))
      .AddParameter(typeof(systemevent), "systemeventnum", QueryFieldConditionType.NotEquals)
      .AddParameter(typeof(systemevent), "name", QueryFieldConditionType.Equals)
      .Build();

      private static readonly IModifierQuery _renameSystemEventsQuery = new StandardModifierQuery(
      "RIQ_System_Modify_SystemEvents", typeof(systemevent), "name", QueryFieldConditionType.Equals, "systemEventnum", QueryFieldConditionType.Equals);


      private static readonly IQuery _getTaskListsScopedToLifeCycleContainingDuplicateSequenceNumbersQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_GetTaskLists_Scoped_To_LifeCycle_With_Duplicate_Sequence_Numbers", QueryType.Select, typeof(tasklistxtask), typeof(tasklist))
            .AddComparisonJoin(new QueryFieldMapping(typeof(tasklistxtask), "primarytasklistnum"), QueryFieldConditionType.Equals, new QueryFieldMapping(typeof(tasklist), "tasklistnum"))
            .AddParameter(typeof(tasklist), "scope", QueryFieldConditionType.Equals)
            .AddParameter(typeof(tasklistxtask), "seqnum", QueryFieldConditionType.Equals)
            .Distinct()
            .Build();

      private static readonly IQuery _getTaskListsScopedToSystemTaskContainingDuplicateSequenceNumbersQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_GetTaskLists_Scoped_To_SystemTask_With_Duplicate_Sequence_Numbers", QueryType.Select, typeof(tasklistxtask), typeof(tasklist))
            .AddComparisonJoin(new QueryFieldMapping(typeof(tasklistxtask), "primarytasklistnum"), QueryFieldConditionType.Equals, new QueryFieldMapping(typeof(tasklist), "tasklistnum"))
            .AddParameter(typeof(tasklist), "scope", QueryFieldConditionType.Equals)
            .AddParameter(typeof(tasklistxtask), "seqnum", QueryFieldConditionType.Equals)
            .Distinct()
            .Build();

      private static readonly IQuery _getTaskListsScopedToSystemEventContainingDuplicateSequenceNumbersQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_GetTaskLists_Scoped_To_SystemEvent_With_Duplicate_Sequence_Numbers", QueryType.Select, typeof(tasklistxtask), typeof(tasklist))
            .AddComparisonJoin(new QueryFieldMapping(typeof(tasklistxtask), "primarytasklistnum"), QueryFieldConditionType.Equals, new QueryFieldMapping(typeof(tasklist), "tasklistnum"))
            .AddParameter(typeof(tasklist), "scope", QueryFieldConditionType.Equals)
            .AddParameter(typeof(tasklistxtask), "seqnum", QueryFieldConditionType.Equals)
            .Distinct()
            .Build();

      private static readonly IQuery _getTaskListsScopedToApiTaskContainingDuplicateSequenceNumbersQuery =
         StaticQueryBuilder.BuildQuery("RIQ_System_GetTaskLists_Scoped_To_ApiTask_With_Duplicate_Sequence_Numbers", QueryType.Select, typeof(tasklistxtask), typeof(tasklist))
            .AddComparisonJoin(new QueryFieldMapping(typeof(tasklistxtask), "primarytasklistnum"), QueryFieldConditionType.Equals, new QueryFieldMapping(typeof(tasklist), "tasklistnum"))
            .AddParameter(typeof(tasklist), "scope", QueryFieldConditionType.Equals)
            .AddParameter(typeof(tasklistxtask), "seqnum", QueryFieldConditionType.Equals)
            .Distinct()
            .Build();

      private static readonly IQuery _getTaskListxTaskForTaskListIdQuery = StaticQueryBuilder.BuildQuery(
            "RIQ_System_Get_Tasklistxtask_For_Tasklist",
            QueryType.Select,
            typeof(tasklistxtask))
            .AddParameter(typeof(tasklistxtask), "primarytasklistnum", QueryFieldConditionType.Equals)
            .Build();

      /// <summary>
      /// Every column of a tasklistxtask row is rewritten by name, keyed by tasklistnum. Each
      /// mapped name must match the parameter order the caller supplies.
      /// </summary>
      private static readonly IModifierQuery _resequenceTaskList = new StandardModifierQuery(
         "RIQ_System_ResequenceTaskList", 
         typeof(tasklistxtask),
         new QueryFieldMapping("slavenum", "childid"),
         new QueryFieldMapping("slavetable", "childtable"),
         new QueryFieldMapping("extenum", "childsubid"),
         new QueryFieldMapping("extetable", "childsubtable"),
         new QueryFieldMapping("facturesnum", "version"),
         new QueryFieldMapping("seqnum", "newsequencenumber"),
         new QueryFieldMapping("execcount", "executioncount"),
         new QueryFieldMapping("flags", "executionstatus"),
         new QueryFieldMapping("datetime", "lastexecutiondatetime"),
         new QueryFieldMapping("taskstatnum", "taskrunninglocationid"),
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         QueryFieldConditionType.Equals,
         "tasklistnum", QueryFieldConditionType.Equals);

      /// <summary>
      /// The data source name is stored and used for every DatabaseContext this class creates. Each
      /// public method opens its own context.
      /// </summary>
      public SystemReferentialIntegrityDataAccess(string dataSourceName)
      {
         _dataSourceName = dataSourceName;
      }

      /// <summary>
      /// Passing true with null scope and subscope copies only the task list row itself. No
      /// membership rows are read or inserted here, unlike DeepCopyTaskList.
      /// </summary>
      private tasklist ShallowCopyTasklist(long tasklistId)
      {
         return DuplicateTaskList(_dataSourceName, tasklistId, null, null, true);
      }

      /// <summary>
      /// This starts a deep copy with empty caches and one DatabaseContext shared by the whole
      /// recursion. Sharing across the tree is limited to this single call; two separate calls
      /// never share copies.
      /// </summary>
      private tasklist DeepCopyTaskList(long tasklistId, long inScope, long inSubscope)
      {
         var actionsCopied = new Dictionary<long, action>();
         var rulesCopied = new Dictionary<long, ruletable>();
         var tasklistsCopied = new Dictionary<long, tasklist>();
         var ctx = new DatabaseContext(_dataSourceName);

         // The scope and subscope given here are passed unchanged to every list, rule and action
         // duplicated beneath the root.
         return DeepCopyTaskList_Impl(tasklistId, inScope, inSubscope, ctx, actionsCopied, rulesCopied, tasklistsCopied);
      }

      // The scope and subscope passed to this method depend on the original tasklist that was being duplicated - these values should
      // get propogated to all copies during the recursion over the original tasklist structure.
      private tasklist DeepCopyTaskList_Impl(long tasklistId, long inScope, long inSubscope, DatabaseContext ctx,
         Dictionary<long, action> actionsCopied, Dictionary<long, ruletable> rulesCopied, Dictionary<long, tasklist> tasklistsCopied)
      {
         // If the tasklist has already been copied, return it.
         if (tasklistsCopied.ContainsKey(tasklistId))
         {
            return tasklistsCopied[tasklistId];
         }

         // The copy is registered before its rows are walked, so a nested reference back to this
         // list (directly or through a rule's fail or success list) finds it in the dictionary and
         // stops instead of recursing forever.
         var returnVal = DuplicateTaskList(_dataSourceName, tasklistId, inScope, inSubscope, false);
         tasklistsCopied[tasklistId] = returnVal;

         // This reads the membership rows of the source list, not the copy. Each row is then
         // retargeted at the copy and inserted as a new row, so the source list keeps its own rows
         // unchanged.
         var tasklistColAggregate = ctx.Execute(_getTaskListXTaskRowsByIdQuery, tasklistId);
         var tasklistxtasks = tasklistColAggregate.Select(o => o.GetDataObject<tasklistxtask>());
         foreach (var tasklistxtask in tasklistxtasks)
         {
            // Repointing the row at the new list must happen before any Insert below. Otherwise
            // the inserted row would add a second member to the source list.
            tasklistxtask.tasklistnum = returnVal.tasklistnum;
            var postCopyTasklistXTaskFlag = tasklistxtask.flags;

            // The flags value picks what kind of member the row names: 1 is a rule, 2 is an action
            // and 3 is a nested task list. Any other value falls to the default branch and is
            // never inserted, so such rows are absent from the copy.
            switch (postCopyTasklistXTaskFlag)
            {
               case 1:
                  ruletable ruleCopied = null;
                  if (rulesCopied.ContainsKey(tasklistxtask.tasknum))
                  {
                     ruleCopied = rulesCopied[tasklistxtask.tasknum];
                  }
                  else
                  {
                     // A rule is only added to the cache after DuplicateRule returns. The caching
                     // must still happen before its child lists are copied, so that a child list
                     // that refers back to this rule reuses the new copy.
                     ruleCopied = DuplicateRule(_dataSourceName, tasklistxtask.tasknum, inScope, inSubscope);
                     rulesCopied[tasklistxtask.tasknum] = ruleCopied;

                     // The duplicated rule still carries the source fail and success list numbers
                     // here. Those numbers are deep-copied with the same scope and subscope, so
                     // the new rule gets private child lists.
                     var failTaskListCopied = DeepCopyTaskList_Impl(ruleCopied.failactionlistnum, inScope, inSubscope, ctx, actionsCopied, rulesCopied, tasklistsCopied);
                     var succTaskListCopied = DeepCopyTaskList_Impl(ruleCopied.succactionlistnum, inScope, inSubscope, ctx, actionsCopied, rulesCopied, tasklistsCopied);

                     // This rewrites the new rule so that it points at the copied child lists, not
                     // the source ones. The update runs only on the first copy of a rule; a cached
                     // rule already had its children fixed when it was first copied.
                     ctx.Execute(_modifyRuleChildTasksQuery, failTaskListCopied.tasklistnum, succTaskListCopied.tasklistnum, ruleCopied.rulenum);
                  }

                  // The row now names the copied rule. Whether the rule came from the cache or was
                  // just created, every list that contained the source rule ends up referencing
                  // the one copy.
                  tasklistxtask.tasknum = ruleCopied.rulenum;
                  ctx.Insert(tasklistxtask, true);

                  break;
               // Action members are handled like rules, but there is no nested structure to rewire
               // afterwards.
               case 2:
                  action actionCopied = null;

                  if (actionsCopied.ContainsKey(tasklistxtask.tasknum))
                  {
                     actionCopied = actionsCopied[tasklistxtask.tasknum];
                  }
                  else
                  {
                     // Actions have no child lists, so a plain duplicate in the target scope is
                     // enough. The cache makes repeated references to one action share a single
                     // copy.
                     actionCopied = DuplicateAction(_dataSourceName, tasklistxtask.tasknum, inScope, inSubscope);
                     actionsCopied[tasklistxtask.tasknum] = actionCopied;
                  }

                  tasklistxtask.tasknum = actionCopied.actionnum;
                  ctx.Insert(tasklistxtask, true);

                  break;
               // A nested task list is copied recursively with the outer scope and subscope, so
               // the whole tree ends up in the scope of the top-level copy.
               case 3:
                  tasklist tasklistCopied = null;

                  if (tasklistsCopied.ContainsKey(tasklistxtask.tasknum))
                  {
                     tasklistCopied = tasklistsCopied[tasklistxtask.tasknum];
                  }
                  else
                  {
                     // The recursive call already stores the result in tasklistsCopied before it
                     // returns. The assignment on the next line writes the same value again.
                     tasklistCopied = DeepCopyTaskList_Impl(tasklistxtask.tasknum, inScope, inSubscope, ctx, actionsCopied, rulesCopied, tasklistsCopied);
                     tasklistsCopied[tasklistxtask.tasknum] = tasklistCopied;
                  }

                  tasklistxtask.tasknum = tasklistCopied.tasklistnum;
                  ctx.Insert(tasklistxtask, true);

                  break;
               default:
                  break;
            }
         }

         return returnVal;
      }

      #region GetDeletedActionIdsReferencedByActionPropRows

      public long[] GetDeletedActionIdsReferencedByActionPropRows()
      {
         var ctx = new DatabaseContext(_dataSourceName);
         // This query has no parameters and returns the action numbers still referenced by
         // actionprops rows. Distinct in the query keeps each number once.
         return ctx.Execute(_getDeletedActionIdsReferencedByActionPropsQuery)
            .Select(o => o.GetDataObject<actionprops>().actionnum).ToArray();
      }

      #endregion GetDeletedActionIdsReferencedByActionPropRows

      #region DeleteActionPropRows

      public void DeleteActionPropRows(IEnumerable<long> actionIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         // Ids are sent in batches of at most 1000 per IN list, each batch as its own delete
         // statement. For example, 2500 ids give three statements of 1000, 1000 and 500. An empty
         // sequence executes nothing.
         foreach (var chunk in actionIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            ctx.Execute(_deleteOrphanedActionPropsQuery, list);
         }
      }

      #endregion DeleteActionPropRows

      #region GetDeletedActionIdsReferencedByActionxKeyType

      public long[] GetDeletedActionIdsReferencedByActionxKeyTypeRows()
      {
         var ctx = new DatabaseContext(_dataSourceName);
         // This query has no parameters. It returns each referenced action number once, because
         // the query uses Distinct.
         return ctx.Execute(_getDeletedActionIdsReferencedByActionxKeyTypesQuery)
            .Select(o => o.GetDataObject<actionxkeytype>().actionnum).ToArray();
      }

      #endregion GetDeletedActionIdsReferencedByActionxKeyType

      #region DeleteActionxKeyTypeRows

      public void DeleteActionxKeyTypeRows_Action(IEnumerable<long> actionIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         // The ids are batched as in DeleteActionPropRows. At most 1000 ids go into each IN list,
         // and each batch is a separate statement.
         foreach (var chunk in actionIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            ctx.Execute(_deleteOrphanedActionxKeyTypesQuery_Action, list);
         }
      }

      #endregion DeleteActionxKeyTypeRows

      #region GetDeletedActionIdsReferencedByTaskListxTaskRows

      public long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_LifeCycle(IEnumerable<long> lifeCycleIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);
         var retVal = new List<long>();

         // Each batch of up to 1000 life cycle ids is queried separately. Distinct applies within
         // one query only, so an action id found through ids in two batches appears twice in the
         // result.
         foreach (var chunk in lifeCycleIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            var result = ctx.Execute(_getDeletedActionIdsReferencedByTaskListXTaskQuery_LC, list)
               .Select(o => o.GetDataObject<tasklistxtask>().tasknum);
            retVal.AddRange(result);
         }

         return retVal.ToArray();
      }

      public long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_SystemTask(IEnumerable<long> systemTaskIds)
      {
         // Zero is the scope value this class passes for system task scoped lists. It selects
         // which scope the shared query searches for the given owner ids.
         var actionIds = GetDeletedActionIdsReferencedByTaskListxTaskRows(0, systemTaskIds);
         return actionIds;
      }

      public long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_SystemEvent(IEnumerable<long> systemEventIds)
      {
         // Minus one is the scope value passed for system event scoped lists.
         var actionIds = GetDeletedActionIdsReferencedByTaskListxTaskRows(-1, systemEventIds);
         return actionIds;
      }

      public long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_APITask(IEnumerable<long> apiTaskIds)
      {
         // Minus two is the scope value passed for API task scoped lists.
         var actionIds = GetDeletedActionIdsReferencedByTaskListxTaskRows(-2, apiTaskIds);
         return actionIds;
      }

      /// <summary>
      /// The scope is bound to the tasktable/tasklist parameter and the id batch to the IN list.
      /// The results of all batches are concatenated without removing duplicates across batches.
      /// </summary>
      private long[] GetDeletedActionIdsReferencedByTaskListxTaskRows(long scope, IEnumerable<long> scopeObjectIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);
         var retVal = new List<long>();

         // At most 1000 owner ids are bound per query. For example, 1001 ids run two queries, with
         // 1000 ids and then 1 id.
         foreach (var chunk in scopeObjectIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            var result = ctx.Execute(_getDeletedActionIdsReferencedByTaskListXTaskQuery, scope, list).Select(o => o.GetDataObject<tasklistxtask>().tasknum);

            retVal.AddRange(result);
         }

         return retVal.ToArray();
      }

      #endregion GetDeletedActionIdsReferencedByTaskListxTaskRows

      #region DeleteTaskListXTaskRows_Action

      public void DeleteTaskListXTaskRows_Action(IEnumerable<long> actionIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         // Each batch removes tasklistxtask rows whose tasknum is in the batch. Batches run as
         // separate statements, so a failure part way leaves the earlier batches already deleted.
         foreach (var chunk in actionIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            ctx.Execute(_deleteActionOrphanedTaskListXTaskQuery, list);
         }
      }

      #endregion DeleteTaskListXTaskRows_Action

      #region Delete_Rule_OrphanData

      #region GetDeletedRuleIdsReferencedByRulePropRows
      public long[] GetDeletedRuleIdsReferencedByRulePropRows()
      {
         var ctx = new DatabaseContext(_dataSourceName);
         // This query has no parameters and returns rule numbers referenced by ruleprops rows,
         // each once.
         return ctx.Execute(_getDeletedRuleIdsReferencedByRulePropsQuery)
            .Select(o => o.GetDataObject<ruleprops>().rulenum).ToArray();
      }
      #endregion GetDeletedRuleIdsReferencedByRulePropRows

      #region DeleteRulePropRows
      public void DeleteRulePropRows(IEnumerable<long> ruleIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         // Rule ids are batched in groups of up to 1000, matching the action deletes.
         foreach (var chunk in ruleIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            ctx.Execute(_deleteOrphanedRulePropsQuery, list);
         }
      }
      #endregion DeleteRulePropRows

      #region GetDeletedRuleIdsReferencedByRulexKeyType
      public long[] GetDeletedRuleIdsReferencedByRulexKeyTypeRows()
      {
         var ctx = new DatabaseContext(_dataSourceName);
         // This query has no parameters and returns rule numbers referenced by rulexkeytype rows,
         // each once.
         return ctx.Execute(_getDeletedRuleIdsReferencedByRulexKeyTypesQuery)
            .Select(o => o.GetDataObject<rulexkeytype>().rulenum).ToArray();
      }
      #endregion GetDeletedRuleIdsReferencedByRulexKeyType

      #region DeleteRulexKeyTypeRows_Rule
      public void DeleteRulexKeyTypeRows_Rule(IEnumerable<long> ruleIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         // The batching matches DeleteRulePropRows: up to 1000 rule ids per IN list.
         foreach (var chunk in ruleIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            ctx.Execute(_deleteOrphanedRulexKeyTypesQuery, list);
         }
      }
      #endregion DeleteRulexKeyTypeRows_Rule

      #region GetDeletedRuleIdsReferencedByTaskListxTaskRows
      public long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_LifeCycle(IEnumerable<long> lifeCycleIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);
         var retVal = new List<long>();

         // Per-batch querying is the same as for actions. Ids can repeat across batches because
         // only each single query is distinct.
         foreach (var chunk in lifeCycleIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            var result = ctx.Execute(_getDeletedRuleIdsReferencedByTaskListXTaskQuery_LC, list)
               .Select(o => o.GetDataObject<tasklistxtask>().tasknum);
            retVal.AddRange(result);
         }

         return retVal.ToArray();
      }

      public long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_SystemTask(IEnumerable<long> systemTaskIds)
      {
         // Zero selects system task scope, as in the action variant.
         var ruleIds = GetDeletedRuleIdsReferencedByTaskListxTaskRows(0, systemTaskIds);
         return ruleIds;
      }

      public long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_SystemEvent(IEnumerable<long> systemEventIds)
      {
         // Minus one selects system event scope, as in the action variant.
         var ruleIds = GetDeletedRuleIdsReferencedByTaskListxTaskRows(-1, systemEventIds);
         return ruleIds;
      }

      public long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_APITask(IEnumerable<long> apiTaskIds)
      {
         // Minus two selects API task scope, as in the action variant.
         var ruleIds = GetDeletedRuleIdsReferencedByTaskListxTaskRows(-2, apiTaskIds);
         return ruleIds;
      }
      #endregion GetDeletedRuleIdsReferencedByTaskListxTaskRows
      #endregion Delete_Rule_OrphanData
   }
}
