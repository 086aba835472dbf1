#pragma warning disable CS1591

namespace Meldanix.WorkView
{
    using System;

    /// <summary>
    /// Options available when using the document presentation feature of
    /// unity.
    /// </summary>
    [Flags()]
    public enum DocumentOption
    {
        /// <summary>
        /// These are bits 1, 2, 4 and 8, so all four options together give 15.
        /// </summary>
        AllowAttach = 0x1,
        AllowImport = 0x1 << 1,
        AutoDisplay = 0x1 << 2,
        ShowLabel = 0x1 << 3,
    }
}
