namespace Meldanix.Scanning
{
    /// <summary>
    /// How a scanned file's image data is compressed.
    /// </summary>
    public enum CompressionType
    {
        NONE = 0,
        JPEG = 1,
        Lossy = 2,
        LossLess = 3,
    }
}
