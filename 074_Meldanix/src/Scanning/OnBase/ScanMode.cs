namespace Meldanix.Scanning.OnBase
{
    /// <summary>
    /// Specifies how to perform OCR.
    /// </summary>
    public enum ScanMode : long
    {
        /// <summary>
        /// No OCR.
        /// </summary>
        None,

        /// <summary>
        /// Scan without index.
        /// </summary>
        NoIndex,

        /// <summary>
        /// Scan and pre-index.
        /// </summary>
        PreIndex,

        /// <summary>
        /// Scan and index.
        /// </summary>
        FullIndex
    }
}
