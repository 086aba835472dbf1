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

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        DocumentAllowAttachExisting = 0x10,
        DocumentAllowImport = 0x20,
        DocumentAutoDisplayInNewWindow = 0x40,
        DocumentShowLabel = 0x80,
        IsAllowAttach = 0x100,
        IsAllowImport = 0x200,
        IsAutoDisplay = 0x400,
        IsShowLabel = 0x800,
    }
}
