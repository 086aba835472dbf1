using System;

namespace Meldanix.Common.Core.Briefcase {
    [Flags]
    public enum FolioFlags {
        SystemRecord = 0x1,
        FilterByQueue = 0x2,
        SynchronizeOnLogin = 0x4,
        SynchronizeOnLogout = 0x8,
        // The disconnected core's names; it also stores whether documents are grouped by type,
        // whose bit no caller or data gives.
        SynchronizeOnLogoff = SynchronizeOnLogout,
        SystemFolio = SystemRecord,
        WorkflowQueueFolio = FilterByQueue,
        GroupDocumentsByType = 0x10,
    }
}
