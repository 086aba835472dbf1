using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a workflow property.
    /// </summary>
    [Flags]
    public enum WorkflowPropertyFlags : long
    {
        Required = 0x1,
        ReadOnly = 0x2,
        Hidden = 0x4,
    }
}
