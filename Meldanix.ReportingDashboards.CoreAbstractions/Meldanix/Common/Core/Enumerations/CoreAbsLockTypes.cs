/*
 * Seven single-bit lock flags, 1 through 64, combined with OR, e.g. Checkout|DocLock = 65. The
 * lock methods of ICoreAbsDocument take this type.
 */
using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations
{
    /// <summary>
    /// Lock types.
    /// </summary>
    [Flags]
    internal enum CoreAbsLockTypes : long
    {
        Checkout = 1,
        Workflow = 2,
        Reindex = 4,
        ExclusiveView = 8,
        AutoFeed = 16,
        Keywords = 32,
        DocLock = 64,
    }
}
