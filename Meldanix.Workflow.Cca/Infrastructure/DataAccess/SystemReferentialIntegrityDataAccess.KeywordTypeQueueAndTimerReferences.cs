/*
 * Finds and removes link rows that point at records which are gone, working in batches of ids. The
 * Get methods turn each batch of up to 1000 ids into an InClauseList, run one of the class's
 * predefined queries with it, and collect one numeric column from every returned row into an
 * array. The Delete and Fix methods send the same batches to their own queries and return nothing.
 * The _SystemTask, _SystemEvent and _APITask variants share private helpers that put a scope code
 * (0, -1 or -2) in front of the id list. The _LifeCycle variants use their own queries, which take
 * the id list alone. All methods build their DatabaseContext from _dataSourceName and run the
 * query fields held by the class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Meldanix.Data;
using Meldanix.Data.StaticQuery;
using FenteLor;
using Meldanix.Workflow.Cca.Data;

namespace Meldanix.Workflow.Cca.Infrastructure.DataAccess
{
  internal partial class SystemReferentialIntegrityDataAccess : DataAccessBase, ISystemReferentialIntegrityDataAccess
  {
    /// <summary>
    /// Scoped lookup over tasklistxtask rows. Each batch of scope object ids is run with the scope
    /// code first and the id list second. The tasknum of every returned row is appended in order.
    /// Nothing removes repeats, so an id returned by several batches appears several times.
    /// </summary>
    private long[] GetDeletedRuleIdsReferencedByTaskListxTaskRows(long scope, IEnumerable<long> scopeObjectIds)
    {
      // Each call builds a new context and reuses it for every batch within that call.
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      // Batching example: 2,500 ids give three Execute calls with 1000, 1000 and 500 ids. An empty
      // sequence gives no call at all and returns an empty array.
      foreach (IEnumerable<long> scopeObjectIds1 in scopeObjectIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(scopeObjectIds1);
        // The returned rule ids are read from the tasknum column of each tasklistxtask row, not
        // from a column named after rules.
        longList.AddRange(databaseContext.Execute(_getDeletedRuleIdsReferencedByTaskListXTaskQuery, (object) scope, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<tasklistxtask>().tasknum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Removes tasklistxtask rows for the given rule ids, one Execute per batch of up to 1000 ids,
    /// with no scope code. Row counts are not returned.
    /// </summary>
    public void DeleteTaskListXTaskRows_Rule(IEnumerable<long> ruleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> ruleIds1 in ruleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(ruleIds1);
        databaseContext.Execute(_deleteRuleOrphanedTaskListXTaskQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Life cycle form: only the id list is passed. The result is the rulelistnum of each
    /// lctransition row, gathered across batches and possibly repeated.
    /// </summary>
    public long[] GetDeletedRuleIdsReferencedByLCTransitioinRows(IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedRuleIdsReferencedByLCTransitionsQuery, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<lctransition>().rulelistnum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Unlike the Delete methods, this runs the lctransition query field named as an update, once
    /// per batch of up to 1000 rule ids. It returns nothing.
    /// </summary>
    public void FixPreTransitionRule(IEnumerable<long> ruleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> ruleIds1 in ruleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(ruleIds1);
        databaseContext.Execute(_updateRuleOrphanedLCTransitionQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Life cycle form: it runs the _LC query with the id list alone and collects keytypenum from
    /// each actionxkeytype row.
    /// </summary>
    public long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_LifeCycle(
      IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedKeyTypeIdsReferencedByActionxKeyTypesQuery_LC, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<actionxkeytype>().keytypenum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Scope code 0 selects the system task form of the shared query. The event and API wrappers
    /// below differ only in passing -1 and -2.
    /// </summary>
    public long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_SystemTask(
      IEnumerable<long> systemTaskIds)
    {
      return this.GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows(0L, systemTaskIds);
    }

    /// <summary>
    /// Passes scope code -1 for system event ids.
    /// </summary>
    public long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_SystemEvent(
      IEnumerable<long> systemEventIds)
    {
      return this.GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows(-1L, systemEventIds);
    }

    /// <summary>
    /// Passes scope code -2 for API task ids.
    /// </summary>
    public long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows_APITask(
      IEnumerable<long> apiTaskIds)
    {
      return this.GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows(-2L, apiTaskIds);
    }

    /// <summary>
    /// Shared helper for the three scoped actionxkeytype lookups. The same scope value goes with
    /// every batch, so one call never mixes scopes. Results are the keytypenum values from all
    /// batches, in batch order.
    /// </summary>
    private long[] GetDeletedKeywordTypeIdsReferencedByActionxKeyTypeRows(
      long scope,
      IEnumerable<long> scopeObjectIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> scopeObjectIds1 in scopeObjectIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(scopeObjectIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedKeyTypeIdsReferencedByActionxKeyTypesQuery, (object) scope, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<actionxkeytype>().keytypenum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Deletes actionxkeytype rows per batch of key type ids. Its query field is distinct from the
    /// rulexkeytype one, so each link table is cleaned by its own method.
    /// </summary>
    public void DeleteActionxKeyTypeRows_KeyType(IEnumerable<long> keyTypeIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> keyTypeIds1 in keyTypeIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(keyTypeIds1);
        databaseContext.Execute(_deleteOrphanedActionxKeyTypesQuery_KeyType, (object) inClauseList);
      }
    }

    /// <summary>
    /// The rulexkeytype counterpart of the life cycle lookup above. It reads keytypenum from
    /// rulexkeytype rows instead.
    /// </summary>
    public long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_LifeCycle(
      IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedKeyTypeIdsReferencedByRulexKeyTypesQuery_LC, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<rulexkeytype>().keytypenum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Same scope codes as the actionxkeytype wrappers: 0 here, then -1 for system events and -2
    /// for API tasks.
    /// </summary>
    public long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_SystemTask(
      IEnumerable<long> systemTaskIds)
    {
      return this.GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows(0L, systemTaskIds);
    }

    public long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_SystemEvent(
      IEnumerable<long> systemEventIds)
    {
      return this.GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows(-1L, systemEventIds);
    }

    public long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows_APITask(
      IEnumerable<long> apiTaskIds)
    {
      return this.GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows(-2L, apiTaskIds);
    }

    /// <summary>
    /// Scoped rulexkeytype helper. It mirrors the actionxkeytype one but runs a different query and
    /// reads rulexkeytype.keytypenum.
    /// </summary>
    private long[] GetDeletedKeywordTypeIdsReferencedByRulexKeyTypeRows(
      long scope,
      IEnumerable<long> scopeObjectIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> scopeObjectIds1 in scopeObjectIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(scopeObjectIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedKeyTypeIdsReferencedByRulexKeyTypesQuery, (object) scope, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<rulexkeytype>().keytypenum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Removes rulexkeytype rows per batch of up to 1000 key type ids.
    /// </summary>
    public void DeleteRulexKeyTypeRows_KeyType(IEnumerable<long> keyTypeIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> keyTypeIds1 in keyTypeIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(keyTypeIds1);
        databaseContext.Execute(_deleteOrphanedRulexKeyTypesQuery_KeyType, (object) inClauseList);
      }
    }

    /// <summary>
    /// Takes no input and does no batching. A single Execute with an empty parameter array returns
    /// lcnum for every lcxstate row the query yields, so the result size depends only on the stored
    /// data.
    /// </summary>
    public long[] GetDeletedLifeCycleIdsReferencedByLCXStateRows()
    {
      return new DatabaseContext(this._dataSourceName).Execute(_getDeletedLifeCycleIdsReferencedByLCXStatesQuery, new object[0]).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<lcxstate>().lcnum)).ToArray<long>();
    }

    /// <summary>
    /// Deletes lcxstate rows per batch of life cycle ids. It uses a different query from
    /// DeleteLCXStateRows_Queue, which targets the same table by queue ids.
    /// </summary>
    public void DeleteLCXStateRows_LifeCycle(IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        databaseContext.Execute(_deleteLifeCycleOrphanedLCXStatesQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Same single-call pattern as the lcxstate lookup. The queue ids are read from the statenum
    /// column of each advancedstate row.
    /// </summary>
    public long[] GetDeletedQueueIdsReferencedByAdvancedStateRows()
    {
      return new DatabaseContext(this._dataSourceName).Execute(_getDeletedQueueIdsReferencedByAdvancedStatesQuery, new object[0]).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<advancedstate>().statenum)).ToArray<long>();
    }

    /// <summary>
    /// Removes advancedstate rows per batch of up to 1000 queue ids.
    /// </summary>
    public void DeleteAdvancedStateRows(IEnumerable<long> queueIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> queueIds1 in queueIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(queueIds1);
        databaseContext.Execute(_deleteOrphanedAdvancedStatesQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Queue ids are read from lcxstate.statenum, limited by the batched life cycle ids. Repeats
    /// across batches are kept.
    /// </summary>
    public long[] GetDeletedQueueIdsReferencedByLCXStateRows(IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedQueueIdsReferencedByLCXStatesQuery, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<lcxstate>().statenum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Deletes lcxstate rows matched by queue ids, batch by batch.
    /// </summary>
    public void DeleteLCXStateRows_Queue(IEnumerable<long> queueIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> queueIds1 in queueIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(queueIds1);
        databaseContext.Execute(_deleteOrphanedQueueLCXStatesQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Reads statenum from lcstatextimer rows for the given life cycle ids. The timer lookup
    /// further down reads timernum from the same table instead.
    /// </summary>
    public long[] GetDeletedQueueIdsReferencedByLCStateXTimerRows(IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedQueueIdsReferencedByLCStatesXTimerQuery, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<lcstatextimer>().statenum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Removes lcstatextimer rows per batch of queue ids.
    /// </summary>
    public void DeleteLCStateXTimerRows_Queue(IEnumerable<long> queueIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> queueIds1 in queueIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(queueIds1);
        databaseContext.Execute(_deleteOrphanedQueueLCStateXTimerQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Reads statenum from lcstatextasklist rows for each batch of life cycle ids.
    /// </summary>
    public long[] GetDeletedQueueIdsReferencedByLCStateXTaskListRows_LifeCycle(
      IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedQueueIdsReferencedByLCStateXTaskListQuery_LC, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<lcstatextasklist>().statenum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Deletes lcstatextasklist rows by queue ids. Its query field differs from the one used for
    /// task list ids below.
    /// </summary>
    public void DeleteLCStateXTaskListRows_Queue(IEnumerable<long> queueIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> queueIds1 in queueIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(queueIds1);
        databaseContext.Execute(_deleteQueueOrphanedLCStateXTaskListsQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Collects timernum from lcstatextimer rows for the given life cycle ids.
    /// </summary>
    public long[] GetDeletedTimerIdsReferencedByLCStateXTimerRows(
      IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedTimerIdsReferencedByLCStateXTimerQuery, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<lcstatextimer>().timernum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Removes lcstatextimer rows per batch of timer ids.
    /// </summary>
    public void DeleteLCStateXTimerRows_Timer(IEnumerable<long> timerIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> timerIds1 in timerIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(timerIds1);
        databaseContext.Execute(_deleteOrphanedTimerLCStateXTimersQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Collects tasklistnum from lcstatextasklist rows for the given life cycle ids.
    /// </summary>
    public long[] GetDeletedTaskListIdsReferencedByLCStateXTaskListRows(
      IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedTaskListIdsReferencedByLCStatesXTaskListQuery, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<lcstatextasklist>().tasklistnum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Deletes lcstatextasklist rows per batch of task list ids.
    /// </summary>
    public void DeleteLCStateXTaskListRows_TaskList(IEnumerable<long> taskListIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> taskListIds1 in taskListIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(taskListIds1);
        databaseContext.Execute(_deleteTaskListOrphanedLCStateXTaskListsQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// Runs three queries per batch (action, rule and child task list forms) and reads tasklistnum
    /// from each. Example: 1,200 ids make two batches and six Execute calls. A task list found
    /// through more than one form is listed once per form.
    /// </summary>
    public long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows_LifeCycle(
      IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        // The same InClauseList object serves all three queries of the batch.
        longList.AddRange(databaseContext.Execute(_getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Action_LC, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<tasklistxtask>().tasklistnum)));
        longList.AddRange(databaseContext.Execute(_getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Rule_LC, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<tasklistxtask>().tasklistnum)));
        longList.AddRange(databaseContext.Execute(_getDeletedTaskListIdsReferencedByTaskListXTaskQuery_ChildTaskList_LC, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<tasklistxtask>().tasklistnum)));
      }
      return longList.ToArray();
    }

    public long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows_SystemTask(
      IEnumerable<long> systemTaskIds)
    {
      return this.GetDeletedTaskListIdsReferencedByTaskListXTaskRows(0L, systemTaskIds);
    }

    public long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows_SystemEvent(
      IEnumerable<long> systemEventIds)
    {
      return this.GetDeletedTaskListIdsReferencedByTaskListXTaskRows(-1L, systemEventIds);
    }

    public long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows_APITask(
      IEnumerable<long> apiTaskIds)
    {
      return this.GetDeletedTaskListIdsReferencedByTaskListXTaskRows(-2L, apiTaskIds);
    }

    /// <summary>
    /// Scoped form of the three-query lookup. The scope code and the batch list are passed to each
    /// of the action, rule and child task list queries, and their tasklistnum values are appended
    /// in that order.
    /// </summary>
    private long[] GetDeletedTaskListIdsReferencedByTaskListXTaskRows(
      long scope,
      IEnumerable<long> scopeObjectIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> scopeObjectIds1 in scopeObjectIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(scopeObjectIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Action, (object) scope, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<tasklistxtask>().tasklistnum)));
        longList.AddRange(databaseContext.Execute(_getDeletedTaskListIdsReferencedByTaskListXTaskQuery_Rule, (object) scope, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<tasklistxtask>().tasklistnum)));
        longList.AddRange(databaseContext.Execute(_getDeletedTaskListIdsReferencedByTaskListXTaskQuery_ChildTaskList, (object) scope, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<tasklistxtask>().tasklistnum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Removes tasklistxtask rows per batch of task list ids. The query field differs from the one
    /// DeleteTaskListXTaskRows_Rule uses.
    /// </summary>
    public void DeleteTaskListXTaskRows_TaskList(IEnumerable<long> taskListIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      foreach (IEnumerable<long> taskListIds1 in taskListIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(taskListIds1);
        databaseContext.Execute(_deleteTaskListOrphanedTaskListXTaskQuery, (object) inClauseList);
      }
    }

    /// <summary>
    /// The child task list ids are read from tasknum, not from tasklistnum, of each tasklistxtask
    /// row.
    /// </summary>
    public long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_LifeCycle(
      IEnumerable<long> lifeCycleIds)
    {
      DatabaseContext databaseContext = new DatabaseContext(this._dataSourceName);
      List<long> longList = new List<long>();
      foreach (IEnumerable<long> lifeCycleIds1 in lifeCycleIds.Chunk<long>(1000))
      {
        InClauseList inClauseList = new InClauseList(lifeCycleIds1);
        longList.AddRange(databaseContext.Execute(_getDeletedChildTaskListIdsReferencedByTaskListXTaskQuery_LC, (object) inClauseList).Select<AggregateDataObject, long>((Func<AggregateDataObject, long>) (o => o.GetDataObject<tasklistxtask>().tasknum)));
      }
      return longList.ToArray();
    }

    /// <summary>
    /// Delegates to the scoped child task list lookup with code 0.
    /// </summary>
    public long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_SystemTask(
      IEnumerable<long> systemTaskIds)
    {
      return this.GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows(0L, systemTaskIds);
    }

    /// <summary>
    /// Scope code -1 for system event ids.
    /// </summary>
    public long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_SystemEvent(
      IEnumerable<long> systemEventIds)
    {
      return this.GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows(-1L, systemEventIds);
    }

    /// <summary>
    /// Scope code -2 for API task ids.
    /// </summary>
    public long[] GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows_APITask(
      IEnumerable<long> apiTaskIds)
    {
      return this.GetDeletedChildTaskListIdsReferencedByTaskListxTaskRows(-2L, apiTaskIds);
    }
  }
}
