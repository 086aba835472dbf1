namespace Meldanix.Foldering
{
    using System;
    
    /// <summary>
    /// Describes the privileges a user or user group may have for viewing and managing notes.
    /// </summary>
    [Flags]
    public enum FolderNoteTypePrivilege : long
    {
        /// <summary>
        /// View only privileges.
        /// </summary>
        ViewOnly = 0,
        /// <summary>
        /// The privilege to create notes.
        /// </summary>
        Create = 1,
        /// <summary>
        /// The privilege to modify notes.
        /// </summary>
        Modify = 2,
        /// <summary>
        /// The privilege to delete notes.
        /// </summary>
        Delete = 4,
        /// <summary>
        /// The privilege to view, create, modify, and delete notes.
        /// </summary>
        AllPrivileges = 7,
    }
}
