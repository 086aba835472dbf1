namespace Meldanix.WorkView
{
    /// <summary>
    /// Mobile FAB flags.
    /// </summary>
    /// <remarks>
    /// <para>Corresponds to wvmobilefloatingactionbutton.</para>
    /// <para>Flags are stored as a bitfield.</para>
    /// </remarks>
    [System.Flags]
    public enum MobileFABFlags
    {
        /// <summary>
        /// <para>Indicates filter selection mode is enabled. Used to indicate this should be displayed only when the user is selecting objects for the operation.</para>
        /// </summary>
        FilterSelectionModeOnly = 1,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        SelectionEnabled = 0x2,
        // The names 120's configuration items give these values.
        ShowInFilterSelectionModeOnly = FilterSelectionModeOnly,
    }
}
