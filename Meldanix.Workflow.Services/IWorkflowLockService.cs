namespace Meldanix.Workflow.Services
{
  /// <summary>
  /// Lock queries for work items.
  /// </summary>
  public interface IWorkflowLockService
  {
    /// <summary>
    /// Checks to see if a workitem is locked by a user.
    /// </summary>
    /// <param name="session">The session.</param>
    /// <param name="workItem">The work item.</param>
    bool IsLocked(ISession session, IWorkItem workItem);
  }
}
