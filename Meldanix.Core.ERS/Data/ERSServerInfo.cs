namespace Meldanix.Core.ERS.Data
{
    /// <summary>
    /// ERSServerInfo is a struct used to reduce config table loads at runtime
    /// </summary>
    public struct ERSServerInfo
    {
        /// <summary>
        /// Kept as a struct, so copies do not share updates to these fields.
        /// </summary>
        public long ID;
        public string Target;
        public object ConfigItem;
    }
}
