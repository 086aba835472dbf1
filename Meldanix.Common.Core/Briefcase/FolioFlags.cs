using System;

namespace Meldanix.Common.Core.Briefcase {
    [Flags]
    public enum FolioFlags {
        SystemRecord = 0x1,
        FilterByQueue = 0x2,
        SynchronizeOnLogin = 0x4,
        SynchronizeOnLogout = 0x8,
    }
}
