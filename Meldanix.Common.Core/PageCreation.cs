/*
 * Page creation flags with one bit each, from PCLRE (bit 0, value 1) up to Null (bit 19, value
 * 524288); None is 0, the empty set.
 */
using System;

namespace Meldanix.Common.Core
{
    [Flags]
    public enum PageCreation
    {
        None = 0,
        PCLRE = 1 << 0,
        Subpage = 1 << 1,
        OneOneOne = 1 << 2,
        ParityNone = 1 << 3,
        SIRPDF = 1 << 4,
        BlockBatch = 1 << 5,
        UseSharedBaseName = 1 << 6,
        UseOffset = 1 << 7,
        Offset = 1 << 8,
        Batch = 1 << 9,
        Size = 1 << 10,
        UseExistingLPID = 1 << 11,
        Arranged = 1 << 12,
        DequeueBatch = 1 << 13,
        NewPageType = 1 << 14,
        Normal = 1 << 15,
        UpdateBatch = 1 << 16,
        Native = 1 << 17,
        TextGrabber = 1 << 18,
        /// <summary>
        /// Null is a real bit, so a test for no flags must compare with None.
        /// </summary>
        Null = 1 << 19,
    }
}
