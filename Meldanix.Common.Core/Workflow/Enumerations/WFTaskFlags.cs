using System;

namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// Flags of a workflow system task.
    /// </summary>
    [Flags]
    public enum WFTaskFlags : long
    {
        SystemTaskIsUnity = 0x1,
    }
}
