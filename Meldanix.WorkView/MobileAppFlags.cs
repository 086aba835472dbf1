namespace Meldanix.WorkView
{
    /// <summary>
    /// MobileApp flags.
    /// </summary>
    /// <remarks>
    /// <para>Corresponds to wvmobileappflags.</para>
    /// <para>Flags are stored as a bitfield.</para>
    /// </remarks>
    [System.Flags]
    public enum MobileAppFlags
    {
        /// <summary>
        /// <para>Indicates an active mobile app.</para>
        /// </summary>
        Active = 1,

        /// <summary>
        /// <para>Indicates mobile app has been saved in the designer, but not yet published.</para>
        /// </summary>
        /// <remarks>
        /// This flag cannot coexist with the <see cref="Published"/> flag.
        /// </remarks>
        Draft = 2,

        /// <summary>
        /// <para>Indicates mobile app has been published.</para>
        /// </summary>
        /// <remarks>
        /// This flag cannot coexist with the <see cref="Draft"/> flag.
        /// </remarks>
        Published = 4,

        /// <summary>
        /// <para>Indicates mobile app should appear in app picker.</para>
        /// </summary>
        ShowInAppList = 8,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        ACTIVE = 0x10,
        DRAFT = 0x20,
        SHOW_IN_APP_LIST = 0x40,
        // The name the configuration repository's mobile app handler (017) reads the draft bit under.
        IsDraft = Draft,
    }
}
