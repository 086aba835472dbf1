/*
 * Privilege flags for collaboration users, holding one bit, AddDocumentToWorkspace.
 */
using System;

namespace Meldanix.Core.Collaboration
{
    [Flags]
    public enum CollaborationUserPrivilege
    {
        AddDocumentToWorkspace = 1
    }
}
