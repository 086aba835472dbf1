// Stand-in for SelectPdf's HTML-to-PDF converter and its options: the page, margin and CSS settings
// part 139 fills in are plain values; converting cannot work here: the stand-in does no conversion,
// and ConvertHtmlString throws.
using System;

namespace SelectPdf
{
    public enum HtmlToPdfCssMediaType
    {
        Screen,
        Print
    }

    public enum PdfPageOrientation
    {
        Portrait,
        Landscape
    }

    /// <summary>
    /// Margins are in points; the web page size is in pixels.
    /// </summary>
    public class HtmlToPdfOptions
    {
        public bool PageBreaksEnhancedAlgorithm { get; set; }
        public HtmlToPdfCssMediaType CssMediaType { get; set; }
        public int MarginTop { get; set; }
        public int MarginBottom { get; set; }
        public int MarginLeft { get; set; }
        public int MarginRight { get; set; }
        public PdfPageOrientation PdfPageOrientation { get; set; }
        public int WebPageWidth { get; set; }
        public int WebPageHeight { get; set; }
    }

    public class HtmlToPdf
    {
        public HtmlToPdfOptions Options { get; } = new HtmlToPdfOptions();

        public PdfDocument ConvertHtmlString(string html)
        {
            throw new NotSupportedException(PdfDocument.NoConversion);
        }
    }
}
