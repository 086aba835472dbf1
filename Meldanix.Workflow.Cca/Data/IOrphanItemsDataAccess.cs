/*
 * Finds orphaned queues and timers in given life cycles, adds life cycle to queue links, and
 * deletes actions, rules, task lists and timers by ID; timer deletion also needs the scheduler
 * administration.
 */
using Meldanix.Workflow.Cca.ExternalDependencies;
using Meldanix.Workflow.Cca.SystemIssues;
using System.Collections.Generic;

namespace Meldanix.Workflow.Cca.Data
{
  internal interface IOrphanItemsDataAccess
  {
    ScopedToOrphanItem[] GetOrphanedQueueIdsInLifeCycles(
      IEnumerable<long> lifeCycleIds);

    ScopedToOrphanItem[] GetOrphanedTimerIdsInLifeCycles(
      IEnumerable<long> lifeCycleIds);

    void AddLifeCycleToQueueLinks(
      IEnumerable<LifeCycleAndQueueId> lifeCycleAndQueueIds);

    void DeleteAction(long id);

    void DeleteRule(long id);

    void DeleteTaskList(long id);

    void DeleteTimer(
      IUnitySchedulerAdministration admin,
      long id);
  }
}
