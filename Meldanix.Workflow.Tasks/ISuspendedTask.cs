/*
 * A suspended task gives its type and work item; only TaskExecutionID can be set.
 */
using System;

namespace Meldanix.Workflow.Tasks
{
  public interface ISuspendedTask
  {
    Guid TaskExecutionID { get; set; }

    SuspendedTaskType Type { get; }
    
    IWorkItem WorkItem { get; }
  }
}
