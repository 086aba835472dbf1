/*
 * Flag options for a check list; ShowLabel is its only bit.
 */
#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    [Flags]
    public enum CheckListOptions
    {
        ShowLabel = 0x1,
    }
}
