/*
 * Document status bits that can be combined, each member a single bit from 1 up to 524288 (1 <<
 * 19), with None as 0 for no bits. The later members are written in decimal but keep doubling, so
 * Captured, 16384, is 0x4000. Any is one bit like the others, not a mask of them all.
 */
using System;

namespace Meldanix.Common.Core.ReportCapture {
    [Flags]
    public enum ReportCaptureDocumentStatus {
        None = 0,
        Available = 0x1,
        Done = 0x2,
        Error = 0x4,
        Cancelled = 0x8,
        Any = 0x10,
        Null = 0x20,
        Completed = 0x40,
        Loaded = 0x80,
        Verified = 0x100,
        Imported = 0x200,
        Dead = 0x400,
        DocumentReadyToLoad = 0x800,
        DuplicateRequest = 0x1000,
        DuplicateDocument = 0x2000,
        Captured = 16384,
        DocumentRouted = 32768,
        DocumentRoutedAfterRetryFailure = 65536,
        DocumentVerifiedAbortedAfterFailure = 131072,
        DocumentVerifiedRoutedAfterFailure = 262144,
        New = 524288,
    }
}
