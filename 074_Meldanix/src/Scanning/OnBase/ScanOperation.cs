namespace Meldanix.Scanning.OnBase
{
    /// <summary>
    /// Specifies how to save the acquired images.
    /// </summary>
    public enum ScanOperation
    {
        /// <summary>
        /// New documents.
        /// </summary>
        NewDocuments,

        /// <summary>
        /// Add pages to selected documents.
        /// </summary>
        AppendPages,

        /// <summary>
        /// Replace selected pages.
        /// </summary>
        RescanPages
    }
}
