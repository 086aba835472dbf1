using System;

namespace Meldanix.Core.DocumentPackets.Scheduler
{
    /// <summary>
    /// Flags that control behavior/state of items queued for packet generation.
    /// </summary>
    [Flags]
    public enum DocumentPacketJobItemFlags : long
    {
        /// <summary>
        /// Is the Item queued a table of contents item.
        /// </summary>
        IsTableOfContents = 0x0000000000000001L
    }
}
