/*
 * Batch flags that combine bitwise: each member other than None and NoFlags has its own bit, from
 * 1<<0 to 1<<20, so UploadImport | Api is 1 + 2048 = 2049.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum CustomBatchFlags
    {
        None = 0,
        UploadImport = 1 << 0,
        GECentricitySubBatch = 1 << 1,
        TransmissionWarningError = 1 << 2,
        EntityExtractionWarningError = 1 << 3,
        DocumentExportWarningError = 1 << 4,
        ApplicationProcessingWarningError = 1 << 5,
        WarningsExistInDocumentPages = 1 << 6,
        AuthorWarningError = 1 << 7,
        RoutingImport = 1 << 8,
        ScannedByHand = 1 << 9,
        Sweep = 1 << 10,
        Api = 1 << 11,
        FileImport = 1 << 12,
        /// <summary>
        /// Has the value 0, the same as None, so both names mean that no flag is set.
        /// </summary>
        NoFlags = 0,
        IndexOnNonThreadedConnection = 1 << 13,
        NoCustomProcess = 1 << 14,
        BatchContainsPostscripts = 1 << 15,
        BatchContainsNativeFiles = 1 << 16,
        BatchContainsXML = 1 << 17,
        DelayBatchIDAssignment = 1 << 18,
        IndexNoteOnly = 1 << 19,
        SkipAdvancedSettings = 1 << 20,
    }
}
