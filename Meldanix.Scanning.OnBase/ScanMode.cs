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
        FullIndex,

        /// <summary>
        /// Scan and index: the bar codes index the documents (the scanning pipeline's name).
        /// </summary>
        AutoIndex = FullIndex,

        /// <summary>
        /// Index only: the pages are stored without bar code processing.
        /// </summary>
        IndexOnly = 4,

        /// <summary>
        /// OCR only: the pages are read without bar code processing.
        /// </summary>
        OCR = 5
    }
}
