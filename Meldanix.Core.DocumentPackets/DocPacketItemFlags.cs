using System;

namespace Meldanix.Core.DocumentPackets
{
    /// <summary>
    /// Flag values that describe a packet item.
    /// </summary>
    [Flags]
    public enum DocPacketItemFlags : long
    {
        /// <summary>
        /// The document is a table of contents
        /// </summary>
        IsTableOfContents = 0x00000001
    }
}
