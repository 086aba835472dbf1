using Meldanix.Workflow;

namespace Meldanix.Common.Core
{
    /// <summary>
    /// Workflow helpers shared by the task type services.
    /// </summary>
    public static class WorkflowUtils
    {
        /// <summary>
        /// The content type a task names when it runs on every kind of work item.
        /// </summary>
        public const WorkItemType ANY_WORK_ITEM_TYPE = WorkItemType.All;
    }
}
