/*
 * Per-workspace option bits, one per member from 0x0001 to 0x0100; for example NotifyDocument |
 * NotifyPost equals 0x0006.
 */
using System;

namespace Meldanix.Core.Collaboration
{
    [Flags]
    public enum WorkspaceOptions
    {
        NotifyMembership = 0x0001,
        NotifyDocument = 0x0002,
        NotifyPost = 0x0004,
        AttachDocument = 0x0008,
        AttachAllDocuments = 0x0010,
        NotifyRevision = 0x0020,
        NestedView = 0x0040,
        CollapsePosts = 0x0080,
        AnimatePosts = 0x0100
    }
}
