/*
 * Report options as two distinct bits that can be combined.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    [Flags]
    public enum ReportFlags {
        dtsReportServerGetOwner = 0x1,
        dtsReportServerTopSynonym = 0x2,
    }
}
