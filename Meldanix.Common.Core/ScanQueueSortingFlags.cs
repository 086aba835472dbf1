/*
 * Bit flags, one bit per member, combined with OR; no member stands for zero.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum ScanQueueSortingFlags
    {
        ByDocument = 1 << 0,
        ByResolution = 1 << 1,
        DisableRule = 1 << 2,
    }
}
