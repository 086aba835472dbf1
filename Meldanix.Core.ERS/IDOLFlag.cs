namespace Meldanix.Core.ERS
{
    /// <summary>
    /// Represents the status flags used in IDOL
    /// </summary>
    public enum IDOLFlag
    {
        /// <summary>
        /// Bit values, so the flags can be combined.
        /// </summary>
        New = 1,
        ReIndex = 1 << 1,
        DynamicContent = 1 << 2,
        Delete = 1 << 3
    }
}
