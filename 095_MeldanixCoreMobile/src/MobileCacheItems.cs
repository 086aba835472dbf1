namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// The keys of what the mobile services keep in the session cache.
    /// </summary>
    public enum MobileCacheItems : long
    {
        /// <summary>The guid of the device synchronizing under the session.</summary>
        DeviceGuid = 1,
    }
}
