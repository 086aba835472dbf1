namespace Meldanix.WorkView
{
    /// <summary>
    /// Page flags.
    /// </summary>
    /// <remarks>
    /// <para>Corresponds to wvmobileapppageflags.</para>
    /// <para>Flags are stored as a bitfield.</para>
    /// </remarks>
    public enum MobileAppPageFlags
    {
        /// <summary>
        /// <para>Indicates a top-level navigation page.</para>
        /// </summary>
        TopLevelNavigationPage = 1,
        // The names 120's configuration items give these values.
        None = 0,
        FlagTopLevelPage = TopLevelNavigationPage,
    }
}
