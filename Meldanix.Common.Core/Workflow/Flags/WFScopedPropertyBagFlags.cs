using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a scoped property bag entry.
    /// </summary>
    [Flags]
    public enum WFScopedPropertyBagFlags : long
    {
        ArrayProperty = 0x1,
    }
}
