namespace Meldanix.Scanning.OnBase
{
    /// <summary>
    /// Stored as long, like ScanMode.
    /// </summary>
    public enum AcquisitionMode : long
    {
        Scan,
        Sweep,
        ScanFromDisk,
        /// <summary>A scan from a TWAIN device.</summary>
        ScanFromTWAIN = Scan,
        /// <summary>A scan from the device itself (TWAIN), whose user may delete the last page.</summary>
        Native = Scan,
        /// <summary>A clean scan: pages exported by another scan step.</summary>
        CleanScan = 3
    }
}
