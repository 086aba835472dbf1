/*
 * Loads a life cycle and what it contains for analysis: queues, task lists, actions, rules,
 * transitions, timers, events, ad hoc task-list links, task-list links and selected properties,
 * each as a dictionary keyed by a long.
 */
using FenteLor;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface ILifeCycleAnalyzerDataAccess
  {
    lifecycle GetLifeCycle(long lifeCycleId);

    IReadOnlyDictionary<long, lcstate> GetQueues(long lifeCycleId);

    IReadOnlyDictionary<long, tasklist> GetTaskLists(long lifeCycleId);

    IReadOnlyDictionary<long, action> GetActions(long lifeCycleId);

    IReadOnlyDictionary<long, ruletable> GetRules(long lifeCycleId);

    IReadOnlyDictionary<long, lctransition> GetTransitions(long lifeCycleId);

    IReadOnlyDictionary<long, lctimer> GetTimers(long lifeCycleId);

    IReadOnlyDictionary<long, wfevent> GetEvents(long lifeCycleId);

    IReadOnlyDictionary<long, lcstatextasklist[]> GetAdHocTaskLists(long lifeCycleId);

    IReadOnlyDictionary<long, tasklistxtask[]> GetTaskListLinks(long lifeCycleId);

    /// <summary>
    /// Property names are passed as a params list, and each key maps to an array of rows rather
    /// than a single one.
    /// </summary>
    IReadOnlyDictionary<long, tasklistprops[]> GetTaskListProperties(long lifeCycleId, params string[] propertyNames);

    IReadOnlyDictionary<long, lcstateprops[]> GetQueueProperties(long lifeCycleId, params string[] propertyNames);
  }
}
