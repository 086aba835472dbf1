using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a session property bag entry.
    /// </summary>
    [Flags]
    public enum WFSessionPropertyBagFlags : long
    {
        ArrayProperty = 0x1,
    }
}
