/*
 * Copies tasklist structures and looks up or deletes rows tied to action and rule ids, all against
 * the data source named at construction. The deep copy walks a tasklist's member rows and
 * duplicates each referenced rule, action or nested tasklist once. It recurses into each copied
 * rule's fail and success lists, then inserts rewritten member rows that point at the copies. The
 * lookup methods run named queries, once per chunk of 1000 ids where ids are given, and project
 * action or rule numbers out of the rows. The delete methods send ids to delete queries in chunks
 * of 1000, and each public method opens its own DatabaseContext.
 */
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
      /// <summary>
      /// Set once by the constructor and passed to every DatabaseContext and Duplicate call in this
      /// class.
      /// </summary>
      private readonly string _dataSourceName;

      public SystemReferentialIntegrityDataAccess(string dataSourceName)
      {
         _dataSourceName = dataSourceName;
      }

      /// <summary>
      /// Duplicates only the tasklist itself, with null scope and subscope and a final flag of
      /// true, where the deep copy passes false; no member rows are read or inserted here.
      /// </summary>
      private tasklist ShallowCopyTasklist(long tasklistId)
      {
         return DuplicateTaskList(_dataSourceName, tasklistId, null, null, true);
      }

      /// <summary>
      /// Each call starts with empty maps, so two separate deep copies never share copied rules,
      /// actions or tasklists. Subscope defaults to WorkflowObjectScopes.LifeCycleSubscope when the
      /// caller gives none.
      /// </summary>
      private tasklist DeepCopyTaskList(long tasklistId, long inScope, long inSubscope = WorkflowObjectScopes.LifeCycleSubscope)
      {
         var actionsCopied = new Dictionary<long, action>();
         var rulesCopied = new Dictionary<long, ruletable>();
         var tasklistsCopied = new Dictionary<long, tasklist>();
         // One context is shared by the whole recursion, so every member-row read and insert for
         // this copy goes through it.
         var ctx = new DatabaseContext(_dataSourceName);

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
            // Returning the earlier copy keeps a tasklist that is reached twice, or that reaches
            // itself, mapped to a single copy and stops endless recursion.
            return tasklistsCopied[tasklistId];
         }

         var returnVal = DuplicateTaskList(_dataSourceName, tasklistId, inScope, inSubscope, false);
         // The copy is registered before its members are walked, so a nested list or rule that
         // leads back here finds this copy instead of recursing again.
         tasklistsCopied[tasklistId] = returnVal;

         // Member rows are read from the source tasklist; each row is edited in memory and
         // inserted as a new row, never updated in place.
         var tasklistColAggregate = ctx.Execute(_getTaskListXTaskRowsByIdQuery, tasklistId);
         var tasklistxtasks = tasklistColAggregate.Select(o => o.GetDataObject<tasklistxtask>());
         foreach (var tasklistxtask in tasklistxtasks)
         {
            // Moves the row onto the copy; tasknum still holds the source id until the case below
            // swaps it.
            tasklistxtask.tasklistnum = returnVal.tasklistnum;
            var postCopyTasklistXTaskFlag = tasklistxtask.flags;

            // The flag picks what tasknum refers to: 1 a rule, 2 an action, 3 a nested tasklist.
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
                     // A rule shared by several rows or lists is duplicated only once; later rows
                     // reuse it from rulesCopied.
                     ruleCopied = DuplicateRule(_dataSourceName, tasklistxtask.tasknum, inScope, inSubscope);
                     // Registered before its fail and success lists are copied, so a list that
                     // refers back to this rule reuses the copy.
                     rulesCopied[tasklistxtask.tasknum] = ruleCopied;

                     var failTaskListCopied = DeepCopyTaskList_Impl(ruleCopied.failactionlistnum, inScope, inSubscope, ctx, actionsCopied, rulesCopied, tasklistsCopied);
                     var succTaskListCopied = DeepCopyTaskList_Impl(ruleCopied.succactionlistnum, inScope, inSubscope, ctx, actionsCopied, rulesCopied, tasklistsCopied);

                     // Points the duplicated rule at the copied fail and success lists instead of
                     // the source ones.
                     ctx.Execute(_modifyRuleChildTasksQuery, failTaskListCopied.tasklistnum, succTaskListCopied.tasklistnum, ruleCopied.rulenum);
                  }

                  // Example: a row with tasknum 40 whose rule copy got rulenum 95 is inserted with
                  // tasknum 95.
                  tasklistxtask.tasknum = ruleCopied.rulenum;
                  ctx.Insert(tasklistxtask, true);

                  break;
               case 2:
                  action actionCopied = null;

                  if (actionsCopied.ContainsKey(tasklistxtask.tasknum))
                  {
                     actionCopied = actionsCopied[tasklistxtask.tasknum];
                  }
                  else
                  {
                     // Actions have no children, so they are duplicated without recursion.
                     actionCopied = DuplicateAction(_dataSourceName, tasklistxtask.tasknum, inScope, inSubscope);
                     actionsCopied[tasklistxtask.tasknum] = actionCopied;
                  }

                  tasklistxtask.tasknum = actionCopied.actionnum;
                  ctx.Insert(tasklistxtask, true);

                  break;
               case 3:
                  tasklist tasklistCopied = null;

                  if (tasklistsCopied.ContainsKey(tasklistxtask.tasknum))
                  {
                     tasklistCopied = tasklistsCopied[tasklistxtask.tasknum];
                  }
                  else
                  {
                     // The recursive call also registers the copy in tasklistsCopied.
                     tasklistCopied = DeepCopyTaskList_Impl(tasklistxtask.tasknum, inScope, inSubscope, ctx, actionsCopied, rulesCopied, tasklistsCopied);
                     tasklistsCopied[tasklistxtask.tasknum] = tasklistCopied;
                  }

                  tasklistxtask.tasknum = tasklistCopied.tasklistnum;
                  ctx.Insert(tasklistxtask, true);

                  break;
               // Rows with any other flag are not inserted, so the copied tasklist lacks them.
               default:
                  break;
            }
         }

         return returnVal;
      }

      #region GetDeletedActionIdsReferencedByActionPropRows

      /// <summary>
      /// Runs a query that takes no ids and returns the actionnum of each row it yields.
      /// </summary>
      public long[] GetDeletedActionIdsReferencedByActionPropRows()
      {
         var ctx = new DatabaseContext(_dataSourceName);
         return ctx.Execute(_getDeletedActionIdsReferencedByActionPropsQuery)
            .Select(o => o.GetDataObject<actionprops>().actionnum).ToArray();
      }

      #endregion GetDeletedActionIdsReferencedByActionPropRows

      #region DeleteActionPropRows

      public void DeleteActionPropRows(IEnumerable<long> actionIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         // Chunk splits the ids into groups of at most 1000, so 2500 ids run three deletes of
         // 1000, 1000 and 500; no ids means no query runs.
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
         // Returns the actionnum of each row; rows sharing a number give repeated entries.
         return ctx.Execute(_getDeletedActionIdsReferencedByActionxKeyTypesQuery)
            .Select(o => o.GetDataObject<actionxkeytype>().actionnum).ToArray();
      }

      #endregion GetDeletedActionIdsReferencedByActionxKeyType

      #region DeleteActionxKeyTypeRows

      public void DeleteActionxKeyTypeRows_Action(IEnumerable<long> actionIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         // Same batching as DeleteActionPropRows: one delete per group of up to 1000 ids.
         foreach (var chunk in actionIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            ctx.Execute(_deleteOrphanedActionxKeyTypesQuery_Action, list);
         }
      }

      #endregion DeleteActionxKeyTypeRows

      #region GetDeletedActionIdsReferencedByTaskListxTaskRows

      /// <summary>
      /// Uses its own query without a scope argument, unlike the other tasklist lookups that go
      /// through the shared private helper.
      /// </summary>
      public long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_LifeCycle(IEnumerable<long> lifeCycleIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);
         var retVal = new List<long>();

         foreach (var chunk in lifeCycleIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            var result = ctx.Execute(_getDeletedActionIdsReferencedByTaskListXTaskQuery_LC, list)
               .Select(o => o.GetDataObject<tasklistxtask>().tasknum);
            // Results from every chunk are gathered, and an empty id list gives an empty array.
            retVal.AddRange(result);
         }

         return retVal.ToArray();
      }

      public long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_SystemTask(IEnumerable<long> systemTaskIds)
      {
         // Each public variant only fixes the scope value: system tasks pass 0, system events -1
         // and API tasks -2.
         return GetDeletedActionIdsReferencedByTaskListxTaskRows(0, systemTaskIds);
      }

      public long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_SystemEvent(IEnumerable<long> systemEventIds)
      {
         return GetDeletedActionIdsReferencedByTaskListxTaskRows(-1, systemEventIds);
      }

      public long[] GetDeletedActionIdsReferencedByTaskListxTaskRows_APITask(IEnumerable<long> apiTaskIds)
      {
         return GetDeletedActionIdsReferencedByTaskListxTaskRows(-2, apiTaskIds);
      }

      /// <summary>
      /// Runs the query once per chunk of up to 1000 ids with the same scope and collects the
      /// tasknum of every returned row.
      /// </summary>
      private long[] GetDeletedActionIdsReferencedByTaskListxTaskRows(long scope, IEnumerable<long> scopeObjectIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);
         var retVal = new List<long>();

         foreach (var chunk in scopeObjectIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            var result = ctx.Execute(_getDeletedActionIdsReferencedByTaskListXTaskQuery, scope, list).Select(o => o.GetDataObject<tasklistxtask>().tasknum);

            retVal.AddRange(result);
         }

         // The code does no de-duplication, so an id returned for several chunks or rows appears
         // several times.
         return retVal.ToArray();
      }

      #endregion GetDeletedActionIdsReferencedByTaskListxTaskRows

      #region DeleteTaskListXTaskRows_Action

      public void DeleteTaskListXTaskRows_Action(IEnumerable<long> actionIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         foreach (var chunk in actionIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            // Each chunk runs the delete separately, so a failure partway leaves earlier chunks
            // already deleted.
            ctx.Execute(_deleteActionOrphanedTaskListXTaskQuery, list);
         }
      }

      #endregion DeleteTaskListXTaskRows_Action

      #region Delete_Rule_OrphanData

      #region GetDeletedRuleIdsReferencedByRulePropRows
      public long[] GetDeletedRuleIdsReferencedByRulePropRows()
      {
         var ctx = new DatabaseContext(_dataSourceName);
         // Returns the rulenum of each row the query yields, with any repeats kept.
         return ctx.Execute(_getDeletedRuleIdsReferencedByRulePropsQuery)
            .Select(o => o.GetDataObject<ruleprops>().rulenum).ToArray();
      }
      #endregion GetDeletedRuleIdsReferencedByRulePropRows

      #region DeleteRulePropRows
      public void DeleteRulePropRows(IEnumerable<long> ruleIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

         // One delete per group of up to 1000 rule ids; an empty sequence sends nothing.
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
         return ctx.Execute(_getDeletedRuleIdsReferencedByRulexKeyTypesQuery)
            .Select(o => o.GetDataObject<rulexkeytype>().rulenum).ToArray();
      }
      #endregion GetDeletedRuleIdsReferencedByRulexKeyType

      #region DeleteRulexKeyTypeRows_Rule
      /// <summary>
      /// Batches rule ids the same way as DeleteRulePropRows, passing each group as an
      /// InClauseList.
      /// </summary>
      public void DeleteRulexKeyTypeRows_Rule(IEnumerable<long> ruleIds)
      {
         var ctx = new DatabaseContext(_dataSourceName);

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

         foreach (var chunk in lifeCycleIds.Chunk(1000))
         {
            var list = new InClauseList(chunk);
            // Mirrors the action lookup for life cycles, but reads rule numbers through its own
            // query.
            var result = ctx.Execute(_getDeletedRuleIdsReferencedByTaskListXTaskQuery_LC, list)
               .Select(o => o.GetDataObject<tasklistxtask>().tasknum);
            retVal.AddRange(result);
         }

         return retVal.ToArray();
      }

      public long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_SystemTask(IEnumerable<long> systemTaskIds)
      {
         // Scope values match the action lookups: 0, -1 and -2. The rule helper they call is
         // defined outside this part of the class.
         return GetDeletedRuleIdsReferencedByTaskListxTaskRows(0, systemTaskIds);
      }

      public long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_SystemEvent(IEnumerable<long> systemEventIds)
      {
         return GetDeletedRuleIdsReferencedByTaskListxTaskRows(-1, systemEventIds);
      }

      public long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows_APITask(IEnumerable<long> apiTaskIds)
      {
         return GetDeletedRuleIdsReferencedByTaskListxTaskRows(-2, apiTaskIds);
      }
      #endregion GetDeletedRuleIdsReferencedByTaskListxTaskRows
      #endregion Delete_Rule_OrphanData
   }
}
