using Meldanix.Workflow.Configuration;
using System.Collections.Generic;

namespace Meldanix.Workflow {
  /// <summary>
  /// This interface represents the WFWorkItemTypexSystemTaskListMap object in the object model.
  /// </summary>
  public interface IWorkItemTypexSystemTaskListMap {
    /// <summary>
    /// Gets the list of system tasks defined for the provided <see cref="WorkItemType"/> using the provided <paramref name="itemTypeID"/> on this <see cref="ISession"/>.
    /// </summary>
    /// <param name="session">The <see cref="ISession"/> to obtain the WFWorkItemTypexSystemTaskListMap objects.</param>
    /// <param name="workItemType">The <see cref="WorkItemType"/> to search the mapping for.</param>
    /// <param name="itemTypeID">The itemTypeID for the provided <see cref="WorkItemType"/>.</param>
    /// <returns><see cref="ICoreObjectCollection{T}"/> of <see cref="ITaskList"/> representing the configured system tasks.</returns>
    ICoreObjectList<ITaskList> GetSystemTasksForItemType(ISession session, WorkItemType workItemType, long itemTypeID);

    /// <summary>
    /// Gets a list of WorkItemTypexSystemTaskList objects defined for a system event using the provided ID.
    /// </summary>
    /// <returns>A list of 0 or more system tasks defined for provided systemTaskId.</returns>
    IEnumerable<IWorkItemTypexSystemTaskList> GetWorkItemTypesForSystemTasks(long systemTaskId);
  }
}
