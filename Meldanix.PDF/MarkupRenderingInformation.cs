using System.IO;

namespace Meldanix.PDF
{
    /// <summary>
    /// One image (a signature or stamp markup) to burn onto a page of a PDF document: the image,
    /// its size, and where on the page it stands, in the image's pixels at <see cref="DPI"/>.
    /// </summary>
    public class MarkupRenderingInformation
    {
        public long Page { get; set; }

        public Stream Stream { get; set; }

        public string FileID { get; set; }

        public double DPI { get; set; }

        public double ImageWidth { get; set; }

        public double ImageHeight { get; set; }

        public double MarkupLeft { get; set; }

        public double MarkupTop { get; set; }

        public double MarkupWidth { get; set; }

        public double MarkupHeight { get; set; }

        public bool Transparent { get; set; }
    }
}
