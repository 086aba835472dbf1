/*
 * A flag set for batch states; only commit completion is defined.
 */
using System;

namespace Meldanix.Common.Core.FullText {
    [Flags]
    public enum BatchManagementStatus {
        CommitCompleted = 0x1,
    }
}
