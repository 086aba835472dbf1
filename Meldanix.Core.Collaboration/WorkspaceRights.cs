/*
 * Workspace right bits; Administration | Folder equals 3.
 */
using System;

namespace Meldanix.Core.Collaboration
{
    [Flags]
    public enum WorkspaceRights
    {
        Administration = 1,
        Folder = 2
    }
}
