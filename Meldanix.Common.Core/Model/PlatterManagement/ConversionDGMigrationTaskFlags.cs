/*
 * Bit flags for a conversion disk group migration task, stored as a long on the task row.
 */
using System;

namespace Meldanix.Common.Core.Model.PlatterManagement {
    [Flags]
    public enum ConversionDGMigrationTaskFlags {
        AutoCommit = 0x1,
    }
}
