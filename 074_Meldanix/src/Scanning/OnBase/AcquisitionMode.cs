namespace Meldanix.Scanning.OnBase
{
    /// <summary>
    /// Stored as long, like ScanMode.
    /// </summary>
    public enum AcquisitionMode : long
    {
        Scan,
        Sweep,
        ScanFromDisk
    }
}
