using System;
using System.Collections.Generic;
using Meldanix.Workflow.TaskExecution;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.Services
{
  /// <summary>
  /// A service used to wrap the functionality for the session cache for tracking suspended tasks.
  /// </summary>
  public interface ISuspendedTaskExecutionSessionCacheService
  {
    /// <summary>
    /// Stores the specified suspended task in the cache.
    /// </summary>
    /// <param name="session">Session to execute work under.</param>
    /// <param name="userInterfaceKey">User interface key that was used in the call to Resume to retrieve this suspended task.</param>
    /// <param name="taskExecutionID">Task Execution ID to associate with the suspended task.</param>
    /// <param name="queue">Queue in which the suspended task is being executed.</param>
    /// <param name="suspendedTask">Suspended task to store.</param>
    /// <param name="initialTaskListID">The ID of the task to use when initiating this entire series of task executions.</param>
    /// <param name="originalWorkItems">The original work items used to execute the suspended task.</param>
    void Push(ISession session, Guid userInterfaceKey, Guid taskExecutionID, IQueue queue, ISuspendedTask suspendedTask, long initialTaskListID, IEnumerable<IWorkItem> originalWorkItems);

    /// <summary>
    /// Peeks at the suspended task stored under the specified user interface key.
    /// </summary>
    /// <param name="session">Session to execute work under.</param>
    /// <param name="userInterfaceKey">User interface key that was used in the call to Resume to retrieve this suspended task.</param>
    /// <returns>The session cache data for the specified task, or null if there is no suspended task in the cache for the given user interface key.</returns>
    SuspendedTaskExecutionSessionCacheData? Peek(ISession session, Guid userInterfaceKey);

    /// <summary>
    /// Pops the suspended task stored under the specified user interface key.
    /// </summary>
    /// <param name="session">Session to execute work under.</param>
    /// <param name="userInterfaceKey">User interface key that was used in the call to Resume to retrieve this suspended task.</param>
    /// <returns>The session cache data for the specified task (which has now been removed from the cache), or null if there is no suspended task in the cache for the given user interface key.</returns>
    SuspendedTaskExecutionSessionCacheData? Pop(ISession session, Guid userInterfaceKey);

    /// <summary>
    /// Gets all of the cache data for suspended tasks.
    /// </summary>
    /// <param name="session">Session to execute work under.</param>
    /// <returns>Returns every session cache data for suspended tasks.</returns>
    IEnumerable<SuspendedTaskExecutionSessionCacheData> GetAllForSession(ISession session);
  }
}
