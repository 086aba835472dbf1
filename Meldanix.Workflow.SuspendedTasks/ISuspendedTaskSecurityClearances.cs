using System.Collections.Generic;
using Meldanix.Workflow.Internal.Security;

namespace Meldanix.Workflow.SuspendedTasks
{
  /// <summary>
  /// Interface specifying <see cref="Tasks.ISuspendedTask"/> instances that can contain security clearances.
  /// </summary>
  public interface ISuspendedTaskSecurityClearances
  {
    /// <summary>
    /// Only suspended tasks that implement this interface carry security clearances.
    /// </summary>
    IEnumerable<IWorkflowSecurityClearanceBroker> SecurityClearances { get; }
  }
}
