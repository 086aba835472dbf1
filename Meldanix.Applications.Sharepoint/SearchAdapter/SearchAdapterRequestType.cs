namespace Meldanix.Applications.Sharepoint.SearchAdapter
{
    /// <summary>
    /// Enumeration of SearchAdapter request types.
    /// </summary>
    public enum SearchAdapterRequestType : int
    {
        /// <summary>
        /// The request is for a Document.
        /// </summary>
        Document,
        /// <summary>
        /// The request is for a DocumentType.
        /// </summary>
        DocumentType,
        /// <summary>
        /// The request is for a Folder.
        /// </summary>
        Folder
    }
}
