/*
 * Indexing options as distinct bits, combined with bitwise OR into one value.
 */
using System;

namespace Meldanix.Common.Core.IDOL {
    [Flags]
    public enum IndexingFlags {
        dtsIndexMultithreaded = 0x1,
        dtsIndexAutoCommit = 0x2,
        dtsIndexNoOverwrite = 0x4,
        dtsIndexXMLUseHandlers = 0x8,
    }
}
