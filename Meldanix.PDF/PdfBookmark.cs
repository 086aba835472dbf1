using Datalogics.PDFL;

namespace Meldanix.PDF
{
    /// <summary>
    /// A bookmark of a <see cref="PDFDocument"/>: wraps the library's bookmark.
    /// </summary>
    public class PdfBookmark
    {
        public PdfBookmark(Bookmark bookmark)
        {
            Bookmark = bookmark;
        }

        public Bookmark Bookmark { get; private set; }
    }
}
