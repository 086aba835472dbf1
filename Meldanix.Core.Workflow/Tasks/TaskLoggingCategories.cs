using Meldanix.Logging;

namespace Meldanix.Core.Workflow.Tasks
{
    /// <summary>
    /// The trace categories the workflow task types write their error entries under.
    /// </summary>
    internal static class TaskLoggingCategories
    {
        public const TraceCategory WorkflowTaskType = TraceCategory.WorkflowTaskType;
    }
}
