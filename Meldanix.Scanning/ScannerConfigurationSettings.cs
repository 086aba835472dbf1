using System.Runtime.Serialization;

namespace Meldanix.Scanning
{
    /// <summary>
    /// Options for <see cref="IScanner.GetConfigurationDataAsync"/>.
    /// </summary>
    [DataContract]
    public sealed class ScannerConfigurationSettings
    {
        /// <summary>
        /// Whether to prefer device independent or device dependent scanner configuration data.
        ///
        /// If true, scanner drivers should prefer to return device-independent data,
        /// e.g. ISIS scanners should honor this value.
        ///
        /// Defaults to false.
        /// </summary>
        [DataMember]
        public bool PreferDeviceIndependentData { get; set; }
    }
}
