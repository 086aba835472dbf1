namespace Meldanix.Core
{
    /// <summary>
    /// Values are positional from NativeFormat = 0, so inserting a member shifts every later value;
    /// append new types at the end.
    /// </summary>
    public enum ContentType : long
    {
        /// <summary>
        /// AutoDetect is -1 so it stays outside the zero-based range of concrete formats.
        /// </summary>
        AutoDetect = -1,
        NativeFormat,
        PlainText,
        TiffImage,
        FaxImage,
        JpegImage,
        PngImage,
        BmpImage,
        PDF,
        TextHtml,
        TextXml,
        ApplicationInfoPath,
        IRDImage,
        MediaStream,
        VNADICOMUrl,
        PDFA,
        DWG,
        All = 16,
        Any = 17,
        Application = 18,
        Edit = 19,
        FileData = 20,
        ImageAnnotatedRedacted = 21,
        ImageAnnotatedRedactedConverted = 22,
        Mhtml = 23,
        NORMAL = 24,
        None = 25,
        OLEPDF = 26,
        PdfAnnotated = 27,
        PrintFormat = 28,
        PublicUri = 29,
        SVG = 30,
        TextPageContent = 31,
        Treatment = 32,
        XFD_CONTENT = 33,
        Default = NativeFormat,
        DefaultRendition = NativeFormat,
        Html = TextHtml,
        HtmlContent = TextHtml,
        Image = TiffImage,
        ImageJPEG = JpegImage,
        ImageTIFF = TiffImage,
        Jpeg = JpegImage,
        Native = NativeFormat,
        NativeFileFormat = NativeFormat,
        NativeRendition = NativeFormat,
        NotSet = AutoDetect,
        Undefined = AutoDetect,
        Original = NativeFormat,
        // The export task's names: pages rendered as PNG, a generated PDF, the native viewable file.
        Png = PngImage,
        PNG = PngImage,
        GeneratedPdf = PDF,
        NativeViewable = NativeFormat,
        Pdf = PDF,
        Text = PlainText,
        TextContent = PlainText,
        TextHTML = TextHtml,
        TextPlain = PlainText,
        TextXML = TextXml,
        TiffContent = TiffImage,
        TIFF = TiffImage,
        Unspecified = AutoDetect,
        // The full-text server's name for a rendition that maps to no content type.
        NA = None,
        // The canvas page provider's text of a page converted with its annotations and
        // redactions applied; no source gives its number.
        AnnotatedRedactedConvertedText = 99,
        // The signature pad service's name for a page's own file bytes.
        Binary = NativeFormat,
        // The GIS icon reader's ad hoc conversion of a page to the PNG it hands to Android.
        Adhoc_Convert = PngImage,
        // The ShareBase archiver's request for an image with its annotations applied.
        AnnotatedImage = ImageAnnotatedRedacted,
        // The briefcase's requests: a page's raw stored bytes, and a print stream page rendered as
        // a dynamic page (no source gives its number, so it takes the free one below 99).
        Bytes = NativeFormat,
        OnBaseDynamicPage = 98,
        // The canvas save-to-file service's names: HTML output, and stored HTML returned as it is.
        HTML = TextHtml,
        NativeHTML = NativeFormat,
        // The Canvas viewer's names: a TIFF or JPEG page, and a VNA DICOM study's URL.
        Tif = TiffImage,
        JPG = JpegImage,
        VNADICOM = VNADICOMUrl,
    }
}
