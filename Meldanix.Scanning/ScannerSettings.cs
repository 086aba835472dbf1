using System;
using System.Runtime.Serialization;

namespace Meldanix.Scanning
{
    /// <summary>
    /// Per-open settings passed to IScannerProvider.OpenScannerAsync.
    /// </summary>
    [DataContract]
    public class ScannerSettings
    {
        /// <summary>
        /// A handle to the usually necessary parent window, e.g. for ISIS.
        ///
        /// Actual type is <see cref="IntPtr"/>.
        /// </summary>
        [DataMember]
        public IntPtr ParentWindowHandle { get; set; }
    }
}
