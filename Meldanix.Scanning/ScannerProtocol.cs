namespace Meldanix.Scanning
{
    /// <summary>
    /// The driver interface through which a scanner is reached.
    /// </summary>
    public enum ScannerProtocol
    {
        None = 0,
        Twain = 1,
        Kofax = 2,
        Isis = 3,
        /// <summary>The spelling ScannerDetails uses for <see cref="Isis"/>.</summary>
        ISIS = Isis,
        WiaScanner = 4,
        WiaCamera = 5,
        MediaFoundation = 6,
        PaperStreamTwain = 7,
        Sweep = 8,
        FileSystem = 9,
    }
}
