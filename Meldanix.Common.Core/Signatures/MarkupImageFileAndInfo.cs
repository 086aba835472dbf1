using System.IO;

namespace Meldanix.Common.Core.Signatures
{
    /// <summary>
    /// A signature or stamp image placed on a page: where it sits on the page image, at what
    /// resolution, and its image content (by file ID or as a stream). PDFUtility copies it into
    /// the render engine's markup information.
    /// </summary>
    public class MarkupImageFileAndInfo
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
