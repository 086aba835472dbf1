namespace Meldanix.Core
{
    /// <summary>
    /// General properties of one page's data: its format, where it came from and the page-level
    /// flags copied from the stored page.
    /// </summary>
    public class PageGeneralProperties
    {
        /// <summary>
        /// Gets or sets the MIME type of the page data.
        /// </summary>
        public string ContentType { get; set; }

        /// <summary>
        /// Gets or sets the file extension of the page data.
        /// </summary>
        public string Extension { get; set; }

        /// <summary>
        /// Gets or sets the page number the data was read from.
        /// </summary>
        public long PageNumber { get; set; }

        public long Layer { get; set; }

        /// <summary>
        /// Gets or sets the path of the file that backs the page data's stream, if any.
        /// </summary>
        public string BackingFile { get; set; }

        /// <summary>
        /// Gets or sets the URL the page data was returned at, if any.
        /// </summary>
        public string URL { get; set; }

        /// <summary>
        /// Gets or sets the line of the text report on which this page starts.
        /// </summary>
        public long PageLineOffSet { get; set; }

        /// <summary>
        /// Gets or sets the document the page data was copied from, if any.
        /// </summary>
        public IDocument SourceDocument { get; set; }

        /// <summary>
        /// Gets or sets how the page data was captured.
        /// </summary>
        public PageDataSource PageDataSource { get; set; }

        public bool IsBlank { get; set; }

        public bool IsViewable { get; set; }

        public bool DocumentNeedsRescan { get; set; }

        public bool AddPagesBefore { get; set; }

        public bool AddPagesAfter { get; set; }
    }
}
