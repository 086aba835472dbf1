/*
 * Doc-lock kinds as single-bit flags, so values combine with OR, e.g. 1|4 = 5. No member names
 * zero.
 */
using System;

namespace Meldanix.ReportingDashboards.CoreAbstractions.Meldanix.Common.Core.Enumerations
{
    [Flags]
    internal enum CoreAbsDocLockLockTypes : long
    {
        UnknownDocLock = 1,
        RecordsManagement = 2,
        ExternalClinicalDocument = 4,
    }
}
