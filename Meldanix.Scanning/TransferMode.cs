namespace Meldanix.Scanning
{
    /// <summary>
    /// How a scanner hands over the image data of a page; ScanSettings leaves it unset (null) to
    /// let the scanner choose.
    /// </summary>
    public enum TransferMode
    {
    }
}
