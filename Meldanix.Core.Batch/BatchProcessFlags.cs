using System;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Single bits of a batch's processing state, kept in the batch row's totalpages column.
    /// </summary>
    [Flags]
    public enum BatchProcessFlags : long
    {
        None = 0L,
        MarkedForQARescan = 1L,
        MarkedForQA = 2L,
        MarkedForQAReIndex = 4L,
        MarkedForManagerResolution = 8L,
        ReceivedQAImageQuality = 16L,
        ReceivedQAReview = 32L,
        FullyIndexed = 64L,
        PostScanPreSegProcessingComplete = 128L,
        DisconnectScan = 256L,
    }
}
