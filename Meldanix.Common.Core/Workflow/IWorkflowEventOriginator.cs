using System;
using Meldanix.Workflow;

namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The source of a workflow event: where it comes from, its category and how its properties
    /// are filled.
    /// </summary>
    public interface IWorkflowEventOriginator
    {
        /// <summary>Gets the event source.</summary>
        WorkflowEventSource WorkflowEventSource { get; }

        /// <summary>Gets the event category ID.</summary>
        Int64 WorkflowEventCategory { get; }

        /// <summary>Gets the callback that fills the event's properties.</summary>
        TryGetWorkflowEventProperties Callback { get; }
    }
}
