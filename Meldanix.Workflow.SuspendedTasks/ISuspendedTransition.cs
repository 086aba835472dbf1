/*
 * A suspended task that reports whether its item transitioned and whether it was deleted.
 */
using Meldanix.Workflow.Tasks;

namespace Meldanix.Workflow.SuspendedTasks
{
  public interface ISuspendedTransition : ISuspendedTask
  {
    bool ItemTransitioned { get; }

    bool ItemDeleted { get; }
  }
}
