/*
 * Bit flags for archiving; each member is its own bit, so combinations are ORed together.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum ArchiveFlags
    {
        None = 0,
        SkipDigitalSignature = 1 << 0,
        ArchiveLinkInProgress = 1 << 1,
        AppendedBatch = 1 << 2,
        NonIndexedScan = 1 << 3,
        IndexedScan = 1 << 4,
    }
}
