namespace Meldanix.PDF
{
    /// <summary>
    /// A comment to store on a page of a document.
    /// </summary>
    public class PDFComment
    {
        public int PageNumber { get; set; }

        public string Text { get; set; }
    }
}
