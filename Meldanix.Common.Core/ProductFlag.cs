/*
 * Product attributes as bit flags, each member a distinct single bit from 1 to 1 << 17, so several
 * combine with | and are tested with &.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum ProductFlag
    {
        /// <summary>
        /// Each member doubles the one before, so Nonshareable is 16.
        /// </summary>
        Concurrent = 1 << 0,
        Multiples_Registerable = 1 << 1,
        WorkstationRegisterable = 1 << 2,
        Universally_Registerable = 1 << 3,
        Nonshareable = 1 << 4,
        Default = 1 << 5,
        NamedUser = 1 << 6,
        WorkstationLicense = 1 << 7,
        NamedLicense = 1 << 8,
        Deprecated = 1 << 9,
        Pilotable = 1 << 10,
        NonRevenue = 1 << 11,
        GroupLimited = 1 << 12,
        CombinedWorkflowWorkview = 1 << 13,
        IndependentWorkflowOrWorkview = 1 << 14,
        PersistentForSession = 1 << 15,
        ApplicationLicense = 1 << 16,
        IsFlagSet = 1 << 17,
    }
}
