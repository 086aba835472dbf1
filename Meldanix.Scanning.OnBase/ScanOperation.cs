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
        RescanPages,

        /// <summary>
        /// Scan new documents (the scanning pipeline's name).
        /// </summary>
        Scan = NewDocuments,

        /// <summary>
        /// Rescan the selected pages, one by one from the scan start's rescan page queue.
        /// </summary>
        Rescan = RescanPages,

        /// <summary>
        /// Replace the pages of the scan start's target document, from its relative page on.
        /// </summary>
        Replace = 3,

        /// <summary>
        /// Import the acquired files as new documents of the batch.
        /// </summary>
        Import = 4,

        /// <summary>
        /// Index the documents of an existing batch.
        /// </summary>
        Index = 5
    }
}
