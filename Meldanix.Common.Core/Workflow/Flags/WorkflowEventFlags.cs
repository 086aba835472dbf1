using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a workflow event.
    /// </summary>
    [Flags]
    public enum WorkflowEventFlags : long
    {
        Disabled = 0x1,
        LogExecution = 0x2,
        UseScopedProperties = 0x4,
        ScopedPropertyBag = UseScopedProperties,
    }
}
