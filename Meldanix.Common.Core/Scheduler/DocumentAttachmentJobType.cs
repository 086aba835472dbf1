using System;

namespace Meldanix.Common.Core.Scheduler {
    [Flags]
    public enum DocumentAttachmentJobType {
        DocumentIDLoad = 0x1,
        DocumentAttachment = 0x2,
        DIPFormat = 0x4,
    }
}
