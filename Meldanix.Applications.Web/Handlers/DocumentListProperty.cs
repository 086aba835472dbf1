namespace Meldanix.Applications.Web.Handlers
{
    /// <summary>
    /// The context menu properties of one document of a document list, as the server returns
    /// them for DocumentDataHandler, which sends them to the client as JSON.
    /// </summary>
    public class DocumentListProperty
    {
        public long DocID { get; set; }
        public long DocTypeID { get; set; }
        public long FileTypeID { get; set; }
        public bool IsReadOnlyHtml { get; set; }
        public bool IsLocked { get; set; }
        public bool IsLockedAndEmpty { get; set; }
        public bool IsInWorkflow { get; set; }
        public bool CanCheckout { get; set; }
        public bool IsGeoLocationEnabled { get; set; }
        public long DocumentPrivileges { get; set; }
        public long DocumentTypeEdmOptions { get; set; }
        public bool HasDocRetention { get; set; }
        public long MaxDocumentVersion { get; set; }
        public long DisplayTypeID { get; set; }
        public long RevisionID { get; set; }
    }
}
