/*
 * Bit flags for database options. Each value is a distinct power of two so several can combine,
 * and NotSpecified (0) means none.
 */
using System;

namespace Meldanix.Data {
    /// <summary>
    /// Options of the database
    /// </summary>
    [Flags]
    internal enum OnBaseDatabaseOptions {
        Support_64_bit_Integers = 1,
        Support_Unicode = 2,
        IsReadOnlyUser = 4,
        VerifyNextAvailableItemnum = 8,
        UseKeyStoredProcedure = 16,
        NotSpecified = 0
    }
}
