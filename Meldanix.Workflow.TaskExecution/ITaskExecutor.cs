using System;
using System.Collections.Generic;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.TaskExecution
{
  /// <summary>
  /// Represents a "unit" of task execution.
  /// </summary>
  public interface ITaskExecutor : IDisposable
  {
    /// <summary>
    /// Unique ID for every task executor instance created.
    /// </summary>
    Guid ID { get; }

    /// <summary>
    /// Session with which this executor was created.
    /// </summary>
    ISession Session { get; }

    /// <summary>
    /// The current suspended task being executed (or null if none).
    /// </summary>
    ISuspendedTask CurrentSuspendedTask { get; }

    /// <summary>
    /// The current number of items processed (in terms of the overall execution of the entire unit)
    /// </summary>
    long ProcessedItemCount { get; }

    /// <summary>
    /// The total number of items processed (in terms of the overall execution of the entire unit)
    /// </summary>
    long TotalItemCount { get; }

    /// <summary>
    /// Gets the list of work items that were locked during execution of the SuspendedTask.
    /// </summary>
    IEnumerable<WorkItemID> LockedWorkItems { get; }

    /// <summary>
    /// Gets the list of work items that were not in the suspended task's queue.
    /// </summary>
    IEnumerable<WorkItemID> NotInQueueWorkItems { get; }

    /// <summary>
    /// Gets the list of work items that were owned by other users.
    /// </summary>
    IEnumerable<WorkItemID> NotOwnedByUserWorkItems { get; }

    /// <summary>
    /// A second set of work item lists beside the summary-documented ones. Items locked by other
    /// users come paired with a long value alongside each ID.
    /// </summary>
    IReadOnlyList<WorkItemID> WorkItemsNotInQueue { get; }
    IEnumerable<Tuple<WorkItemID, long>> WorkItemsLockedByOtherUsers { get; }
    IReadOnlyList<WorkItemID> WorkItemsOwnedByOtherUsers { get; }

    /// <summary>
    /// Gets the suspended task's queue.
    /// </summary>
    IQueue Queue { get; }

    /// <summary>
    /// Set for API task execution, together with the work item created from the JSON.
    /// </summary>
    IApiTask ApiTask { get; }

    IWorkItem ApiTaskCreatedWorkItem { get; }

    /// <summary>
    /// Aborts task execution for the task being executed by this executor.
    /// </summary>
    void Abort();

    /// <summary>
    /// Executes the task wrapped by this instance.
    /// </summary>
    ExecutionResult Execute();
  }
}
