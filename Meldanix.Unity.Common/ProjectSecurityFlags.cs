using System;

namespace Meldanix.Unity.Common
{
    /// <summary>
    /// Security flags for a project.
    /// </summary>
    [Flags]
    public enum ProjectSecurityFlags : long
    {
        /// <summary>
        /// No security for a project.
        /// </summary>
        None = 0,
        /// <summary>
        /// View security of a project.
        /// </summary>
        View = 1,
        /// <summary>
        /// Modify security of a project.
        /// </summary>
        Modify = 2,
        /// <summary>
        /// Delete security of a project.
        /// </summary>
        Delete = 4,
        /// <summary>
        /// All security of a project.
        /// </summary>
        All = 7,
        DeleteRights = 8,
        ModifyRights = 16,
        Read = 32,
        ViewRights = 64,
        Write = 128,
        canRead = Read,
        canWrite = Write,
    }
}
