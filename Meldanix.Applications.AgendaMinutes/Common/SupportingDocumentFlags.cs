/*
 * Bit flags on a supporting document, combinable, e.g. 0x1 | 0x4 gives 5.
 */
using System;

namespace Meldanix.Applications.AgendaMinutes.Common {
    [Flags]
    public enum SupportingDocumentFlags {
        Header = 0x1,
        IsPageBreakOnly = 0x2,
        Confidential = 0x4,
    }
}
