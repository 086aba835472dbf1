namespace Meldanix.WorkView
{
    /// <summary>
    /// Indicates the type of description to get
    /// </summary>
    public enum DescriptionType
    {
        /// <summary>
        /// Display this description as component help text
        /// </summary>
        ComponentHelpText = 0x1,

        // Names the callers use; no caller or data shows their numbers, so they take unused ones.
        RmDescription = 2,
    }
}
