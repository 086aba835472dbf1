namespace Meldanix.PDF
{
    /// <summary>
    /// Information about one page of a PDF document: the caller names the page (1 based), the PDF
    /// service fills in its size in points.
    /// </summary>
    public class PageInfoProperties
    {
        public long PageNumber { get; set; }

        public double Width { get; set; }

        public double Height { get; set; }

        /// <summary>
        /// A copy of the page information another process returned.
        /// </summary>
        public static PageInfoProperties GetPageInfo(PageInfoProperties props)
        {
            if (props == null)
            {
                return null;
            }
            return new PageInfoProperties { PageNumber = props.PageNumber, Width = props.Width, Height = props.Height };
        }
    }
}
