using System;

namespace Meldanix.Core.Workflow.Common.Flags
{
    /// <summary>
    /// The bits of a folder type's flags field (FOLDERTYPE.FOLDERTYPEFLAGS) that the configuration
    /// repository reads, at the places the core folder type keeps them (Meldanix.Core.FolderType.TypeFlags).
    /// </summary>
    [Flags]
    public enum FolderTypeFlags : long
    {
        WorkflowFolder = 0x1000,
        ManagedByWorkflow = 0x10000000,
    }
}
