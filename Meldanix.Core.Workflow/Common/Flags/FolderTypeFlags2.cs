using System;

namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// The bits of a folder type's second flags field (FOLDERTYPE.FLAGS2) that the configuration
    /// repository reads, at the places the core folder type keeps them (Meldanix.Core.FolderType.TypeFlags2).
    /// </summary>
    [Flags]
    public enum FolderTypeFlags2 : long
    {
        /// <summary>A document tracking (parent) folder type.</summary>
        DocumentTracking = 0x1,
        /// <summary>Only the folder templates linked to the type may be used.</summary>
        Restricted = 0x4,
    }
}
