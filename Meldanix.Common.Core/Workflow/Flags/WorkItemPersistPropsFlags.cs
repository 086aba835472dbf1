using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Flags of a persistent work item property.
    /// </summary>
    [Flags]
    public enum WorkItemPersistPropsFlags : long
    {
        None = 0,
        ArrayProperty = 0x1,
    }
}
