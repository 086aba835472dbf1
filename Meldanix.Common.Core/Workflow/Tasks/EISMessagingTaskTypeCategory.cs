using System;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The category of the EIS messaging task types.
    /// </summary>
    public static class EISMessagingTaskTypeCategory
    {
        /// <summary>Gets the category.</summary>
        public static readonly ITaskTypeCategory Instance = new TaskTypeCategory(new Guid("5B0B1E56-3C2B-4C1B-9E0A-3E6A2B6E0A0E"), "STR_RC_EIS_MESSAGING_TASK_TYPE_CATEGORY", "STR_RC_EIS_MESSAGING_TASK_TYPE_CAT_DESC", true);
    }
}
