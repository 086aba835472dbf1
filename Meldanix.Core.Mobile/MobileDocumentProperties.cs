namespace Meldanix.Core.Mobile
{
    /// <summary>
    /// The list of document properties needed for mobile display
    /// </summary>
    public class MobileDocumentProperties
    {
        /// <summary>
        /// The number of renditions
        /// </summary>
        public long PageCount { get; set; }

        /// <summary>
        /// The display type of the rendition
        /// </summary>
        public long DisplayType { get; set; }

        /// <summary>
        /// The file type of the rendition
        /// </summary>
        public long FileType { get; set; }

        /// <summary>
        /// The mime type
        /// </summary>
        public string MimeType { get; set; }

        /// <summary>
        /// The document type
        /// </summary>
        public long DocumentType { get; set; }

        /// <summary>
        /// The character width (SubPage only applies to GetPageInfo)
        /// </summary>
        public long FontWidth { get; set; }

        /// <summary>
        /// The character height
        /// </summary>
        public long FontHeight { get; set; }

        /// <summary>
        /// The number of lines per content page
        /// </summary>
        public long LinesPerPage { get; set; }

        /// <summary>
        /// Show the document lock status
        /// </summary>
        public long LockStatus { get; set; }
        
        /// <summary>
        /// Shows the user name and real name for the lock information
        /// </summary>
        public string UserWithLock { get; set; }

        /// <summary>
        /// Shows the user name for the lock information
        /// </summary>
        public string UserWithLockUsername { get; set; }

        /// <summary>
        /// Shows the user real name for the lock information
        /// </summary>
        public string UserWithLockRealName { get; set; }

        /// <summary>
        /// Shows the workstation of the user with lock information
        /// </summary>
        public string UserWithLockWorkstation { get; set; }

        /// <summary>
        /// Shows the id of the user with lock information
        /// </summary>
        public string UserWithLockID { get; set; }

        /// <summary>
        /// Show if the document is viewed only, edited, print or the minimum required privilege
        /// </summary>
        public long DocumentPrivileges { get; set;}

        /// <summary>
        /// File extension of the relative rendition
        /// </summary>
        public string FileExtension { get; set; }
        
        /// <summary>
        /// Defines if has cross references (is true only if the Show Cross References check box is checked when adding a Link to Document action).
        /// </summary>
        public bool HasCrossReferences { get; set; }
    }
}
