/*
 * Combinable inheritance bits; All is int.MaxValue, setting every bit but the sign bit, so it
 * covers each named option.
 */
using System;

namespace Meldanix.Core.Collaboration
{
    [Flags]
    public enum WorkspaceInheritanceOptions
    {
        None = 0,
        InheritNotificationOptions = 1,
        InheritUsers = 2,
        InheritDocumentRights = 4,
        InheritWorkviewRights = 8,
        InheritThreadRights = 16,
        InheritAdministrationRights = 64,
        All = int.MaxValue,
    }
}
