using System;

namespace Meldanix.Core.Batch
{
    /// <summary>
    /// Processing state bits of a scan batch, kept in the batch row's totalpages column
    /// (<see cref="BatchScan"/>.ProcessFlags).
    /// </summary>
    [Flags]
    internal enum BatchProcessFlags : long
    {
        None = 0,
        FullyIndexed = 0x1,
        PostScanPreSegProcessingComplete = 0x2,
        DisconnectScan = 0x4,
        MarkedForQA = 0x8,
        MarkedForQARescan = 0x10,
        MarkedForQAReIndex = 0x20,
        MarkedForManagerResolution = 0x40,
        ReceivedQAImageQuality = 0x80,
        ReceivedQAReview = 0x100,
    }
}
