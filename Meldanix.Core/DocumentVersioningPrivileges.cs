using System;

namespace Meldanix.Core
{
    /// <summary>
    /// Versioning privileges of a user on a document type, compared against
    /// Document.VersionPrivilegeLevel by value.
    /// </summary>
    [Flags]
    public enum DocumentVersioningPrivileges : byte
    {
        ViewOrCreateAndModifyTheirOwnVersions = 1
    }
}
