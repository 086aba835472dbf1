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
        /// <summary>The action flags' ReadingGroupAllRevisions bit.</summary>
        IncludeAllRevisions = 0x8,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ReadingGroupModuleConfigured = 0x2,
        RemoveAllDuplicates = 0x4,
    }
}
