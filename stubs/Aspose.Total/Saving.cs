// Stand-in for Aspose.Words' save settings: the PDF standards, image colour modes and the PDF, image
// HTML and RTF save options that part 139's converters fill in. Plain settings: nothing is written with them.
namespace Aspose.Words.Saving
{
    public enum PdfCompliance
    {
        Pdf20,
        PdfA1a,
        PdfA1b
    }

    public enum ImageColorMode
    {
        None,
        Grayscale,
        BlackAndWhite
    }

    public enum TiffCompression
    {
        Lzw,
        Ccitt4
    }

    public enum ImageBinarizationMethod
    {
        FloydSteinbergDithering
    }

    public enum ImagePixelFormat
    {
        Format16BppRgb555
    }

    public enum ExportHeadersFootersMode
    {
        None,
        PerSection,
        FirstSectionHeaderLastSectionFooter,
        FirstPageHeaderFooterPerSection
    }

    public enum DocumentSplitCriteria
    {
        None
    }

    /// <summary>
    /// The one page (zero-based) a save writes.
    /// </summary>
    public class PageSet
    {
        public PageSet(int page)
        {
            Page = page;
        }

        public int Page { get; }
    }

    public abstract class SaveOptions
    {
        public bool UpdateFields { get; set; } = true;
    }

    public class PdfSaveOptions : SaveOptions
    {
        public PageSet PageSet { get; set; }
        public PdfCompliance Compliance { get; set; }
    }

    public class ImageSaveOptions : SaveOptions
    {
        public ImageSaveOptions(SaveFormat saveFormat)
        {
            SaveFormat = saveFormat;
        }

        public SaveFormat SaveFormat { get; }
        public PageSet PageSet { get; set; }
        public ImageColorMode ImageColorMode { get; set; }
        public float Resolution { get; set; }
        public TiffCompression TiffCompression { get; set; }
        public ImageBinarizationMethod TiffBinarizationMethod { get; set; }
        public ImagePixelFormat PixelFormat { get; set; }
    }

    public class RtfSaveOptions : SaveOptions
    {
    }

    public class HtmlSaveOptions : SaveOptions
    {
        public HtmlSaveOptions()
            : this(SaveFormat.Html)
        {
        }

        public HtmlSaveOptions(SaveFormat saveFormat)
        {
            SaveFormat = saveFormat;
        }

        public SaveFormat SaveFormat { get; }
        public ExportHeadersFootersMode ExportHeadersFootersMode { get; set; }
        public bool ExportImagesAsBase64 { get; set; }
        public DocumentSplitCriteria DocumentSplitCriteria { get; set; }
        public bool ExportRoundtripInformation { get; set; }
    }
}
