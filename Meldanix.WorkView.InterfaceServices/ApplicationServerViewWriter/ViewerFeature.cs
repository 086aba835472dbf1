namespace Meldanix.WorkView.InterfaceServices.ApplicationServerViewWriter
{
    /// <summary>
    /// Provides information whether a workview user has a certain permission set in a Workview Screen
    /// </summary>
    internal enum ViewerFeature
    {
        /// <summary>
        /// Copy Permission
        /// </summary>
        CopyObject = 1 << 0,
        /// <summary>
        /// History Permission
        /// </summary>
        History = 1 << 1,
        /// <summary>
        /// Create Permission
        /// </summary>
        Create = 1 << 2,
        /// <summary>
        /// Modify Permission
        /// </summary>
        Modify = 1 << 3,
        /// <summary>
        /// Delete Permission
        /// </summary>
        Delete = 1 << 4,
        /// <summary>
        /// Workspace Permission
        /// </summary>
        Composition = 1 << 5,
        /// <summary>
        /// Collaboration Permission
        /// </summary>
        Collaboration = 1 << 6,
        /// <summary>
        /// Direct-Create Permission
        /// </summary>
        AllowDirectCreate = 1 << 7,
        /// <summary>
        /// Extended WorkView Class
        /// </summary>
        ClassExtendsAnExternal = 1 << 8,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        None = 0,
    }
}
