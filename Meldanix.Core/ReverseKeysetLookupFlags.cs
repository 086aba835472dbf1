using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Options of a reverse keyset lookup configuration (sqlookupconfig.flags1).
    /// </summary>
    [Flags]
    public enum ReverseKeysetLookupFlags : long
    {
        ReplaceExisting = 1,
        InsertPrimaryAsSecondKey = 2,
        ReplaceSecondaryKeywords = 4,
        MasterPatientIndex = 8,
        LockKeywords = 16,
    }
}
