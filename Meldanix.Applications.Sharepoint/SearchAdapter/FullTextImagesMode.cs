namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Options that determine how images appear in full text search results.
    /// </summary>
    public enum FullTextImagesMode : long
    {
        /// <summary>
        /// All images are shown.
        /// </summary>
        All,
        /// <summary>
        /// Images are not shown.
        /// </summary>
        None,
        /// <summary>
        /// Images are only shown for documents that have the 'FullTextImages' property enabled.
        /// </summary>
        Conditional
    }
}
