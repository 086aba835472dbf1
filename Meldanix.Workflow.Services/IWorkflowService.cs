/*
 * Adds work items to life cycles, reads their workflow and transaction logs, and tests queue and
 * life cycle membership. It also sets a user's auto-open and combined inbox queues, gives window
 * titles, and removes or purges items from workflow. The Add methods return an ISuspendedTask and
 * take the suspended task types a caller allows.
 */
using System.Collections.Generic;
using Meldanix.Workflow.PropertyBags;
using Meldanix.Workflow.Tasks;
using Meldanix.Workflow.WFLogs;

namespace Meldanix.Workflow.Services
{
  public interface IWorkflowService
  {
    /// <summary>
    /// Adds the item through one life cycle; the overload below names a queue instead.
    /// </summary>
    ISuspendedTask AddWorkItemToLifeCycle(
      ISession session,
      IWorkItem workItem,
      ILifeCycle lifecycle,
      IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes);

    ISuspendedTask AddWorkItemToLifeCycle(
      ISession session,
      IWorkItem workItem,
      IQueue queue,
      IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes);

    /// <summary>
    /// This overload also takes an IScopedPropertyBag; the one below has no bag, and its allowed
    /// suspended task types default to null.
    /// </summary>
    ISuspendedTask AddWorkItemToLifeCycles(
      ISession session,
      IWorkItem workItem,
      IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes,
      IScopedPropertyBag scopedPropertyBag);

    ISuspendedTask AddWorkItemToLifeCycles(
      ISession session,
      IWorkItem workItem,
      IEnumerable<SuspendedTaskType> allowedSuspendedTaskTypes = null);

    IEnumerable<ILogItem> GetLogItemsForDocument(
      ISession session,
      IWorkItem content,
      ILogFilter filter);

    IEnumerable<ITransactionLogItem> GetTransactionLogItemsForDocument(
      ISession session,
      IWorkItem content,
      ILogFilter filter);

    bool IsItemInQueues(string dataSourceName, IWorkItem workitem, IEnumerable<IQueue> queues);

    /// <summary>
    /// Generic and legacy IDs arrive as separate lists, unlike the overload above that takes IQueue
    /// objects; IsItemInLifecycles splits its IDs the same way.
    /// </summary>
    bool IsItemInQueues(
      string dataSourceName,
      IWorkItem workitem,
      IEnumerable<long> genericqueueids,
      IEnumerable<long> legacyqueueids);

    bool IsItemInLifecycles(
      string dataSourceName,
      IWorkItem workitem,
      IEnumerable<long> genericlifecycleids,
      IEnumerable<long> legacylifecycleids);

    void SetAutoOpenQueue(ISession session, IQueue queue);

    void SetCombinedInboxQueues(ISession session, IEnumerable<IQueue> queueList);

    IEnumerable<System.Tuple<long, string>> GetWindowTitles(
      ISession session,
      long lifeCycleID,
      long queueID);

    /// <summary>
    /// Both flags are required, and itemPurged defaults to false; PurgeFromWorkflow takes only the
    /// session and item.
    /// </summary>
    bool RemoveFromWorkflow(
      ISession session,
      IWorkItem workItem,
      bool removeUserAssignments,
      bool removePersistProps,
      bool itemPurged = false);

    bool PurgeFromWorkflow(ISession session, IWorkItem workItem);

    IWorkflowProperties GetWorkflowProperties(ISession session);
  }
}
