namespace Meldanix.WorkView
{
    /// <summary>
    /// Mobile FAB property.
    /// </summary>
    /// <remarks>
    /// <para>Corresponds to wvmobilefloatingactionbuttonproperty.</para>
    /// </remarks>
    public enum MobileFABProperty
    {
        /// <summary>
        /// <para>Value of icon.</para>
        /// </summary>
        Icon = 1,

        /// <summary>
        /// <para>Display name of the FAB.</para>
        /// </summary>
        DisplayName = 2,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        FabTitle = 3,
        FabTitleLocalized = 4,
        // The name 120's floating action button reads its display name under.
        LabelText = DisplayName,
    }
}
