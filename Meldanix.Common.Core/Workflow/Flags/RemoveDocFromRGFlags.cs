using System;

namespace Meldanix.Common.Core.Workflow.Flags
{
    /// <summary>
    /// Options of removing a document from a reading group.
    /// </summary>
    [Flags]
    public enum RemoveDocFromRGFlags : long
    {
        OnlyRG = 0x1,
    }
}
