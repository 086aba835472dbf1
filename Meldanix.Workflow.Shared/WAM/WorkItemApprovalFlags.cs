using System;

namespace Meldanix.Workflow.Shared.WAM
{
    /// <summary>
    /// Flags enum with only bit 1 defined so far; new members need distinct power-of-two values.
    /// </summary>
    [System.Flags]
    public enum WorkItemApprovalFlags
    {
        // Note: Only leave the last 4 bit reserved
        SystemAutoApproved = 1,
        AutoApprovedByRule = 2,
        // The name the workflow core's work item approval reads the first bit under.
        IsSystemAutoApproved = SystemAutoApproved,
    }
}
