namespace Meldanix.Applications.Web.Utilities
{
    /// <summary>
    /// A class to hold more specific privilege information about a document    
    /// </summary>    
    public struct DocumentPrivileges
    {
        /// <summary>
        /// The unique key of the document which inclueds the rendition that we are merging to a file
        /// </summary>
        public long DocumentId;

        /// <summary>
        /// Is this document being checked out from the worklist?
        /// </summary>
        public bool FromWorkflow;

        /// <summary>
        /// What path should the browser redirect to for purging the document?
        /// </summary>
        public string RedirectPath;

        /// <summary>
        /// Is this document to be checked out from the medical records document type configuration form?
        /// </summary>
        public bool MedicalRecords;

        /// <summary>
        /// Optional paramater that, if set, overrides original readonly checkout setting
        /// </summary>
        public bool? ReadOnly;
    }
}
