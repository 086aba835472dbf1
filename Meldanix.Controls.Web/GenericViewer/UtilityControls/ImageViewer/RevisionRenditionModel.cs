/*
 * Carries one revision rendition of a document: identifiers for the document, revision, file type
 * and display type, plus the file type name and a comment.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer
{
    #pragma warning disable SA1402 // File may only contain a single type
    #pragma warning disable SA1649 // File name must match first type name
    public class RevisionRenditionModel
        #pragma warning restore SA1649 // File name must match first type name
        #pragma warning restore SA1402 // File may only contain a single type
    {
        public long documentId { get; set; }
        public long revisionId { get; set; }
        public long fileTypeId { get; set; }
        public long displayTypeId { get; set; }
        /// <summary>
        /// No nullable context is enabled here, so both strings may be null.
        /// </summary>
        public string fileTypeName { get; set; }
        public string comment { get; set; }
    }
}
