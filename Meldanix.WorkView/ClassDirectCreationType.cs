namespace Meldanix.WorkView
{
    /// <summary>
    /// Controls the creation of new instances of a class.
    /// </summary>
    public enum ClassDirectCreationType
    {
        /// <summary>
        /// Do not allow users to create new instances this class.
        /// </summary>
        None = 0,

        /// <summary>
        /// Allow all children of this class to be created.
        /// </summary>
        All = 1,

        /// <summary>
        /// Allow only setup value in DirectCreationUID to be created.
        /// </summary>
        Specific = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        Group = 3,
    }
}
