namespace Meldanix.Controls.Web.EmbeddedPageProvider.Pages
{
    /// <summary>
    /// The document a digital signature page works on, as the digital signatures API takes it:
    /// the document, its file type and its revision.
    /// </summary>
    public class SignatureRequest
    {
        public long DocumentID { get; set; }

        public long FileTypeID { get; set; }

        public long RevisionID { get; set; }
    }
}
