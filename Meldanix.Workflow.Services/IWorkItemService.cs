/*
 * Fetches and deletes work items and finds their ad hoc and system tasks. It also finds the life
 * cycles and initial queues tied to a work item type, each within one data source given by name.
 */
using System.Collections.Generic;

namespace Meldanix.Workflow.Services
{
  public interface IWorkItemService
  {
    /// <summary>
    /// Looks up an item from its type, ID and class ID; the overload below takes all of these as
    /// one WorkItemID.
    /// </summary>
    IWorkItem GetWorkItem(
      ISession session,
      WorkItemType workItemType,
      long workItemID,
      long workItemClassID);

    IWorkItem GetWorkItem(ISession session, WorkItemID id);

    /// <summary>
    /// queueID is nullable, so tasks can be requested without naming a queue.
    /// </summary>
    WorkItemAdHocAndSystemTasks GetTasks(
      ISession session,
      long? queueID,
      IEnumerable<IWorkItem> workItems);

    void DeleteWorkItem(ISession session, IWorkItem workItem);

    void UndeleteWorkItem(ISession session, IWorkItem workItem);

    ICoreObjectList<ILifeCycle> GetLifeCyclesForWorkItemType(
      string dataSourceName,
      WorkItemType workItemType,
      long itemTypeID);

    /// <summary>
    /// Returns the same life cycles as GetLifeCyclesForWorkItemType, each keyed to a
    /// LifeCycleAssociatedItemType.
    /// </summary>
    IReadOnlyDictionary<ILifeCycle, LifeCycleAssociatedItemType>
      GetLifeCyclesForWorkItemTypeWithAssociations(
        string dataSourceName,
        WorkItemType workItemType,
        long itemTypeID);

    ICoreObjectList<IQueue> GetInitialQueuesForWorkItemType(
      string dataSourceName,
      WorkItemType workItemType,
      long itemTypeID);
  }
}
