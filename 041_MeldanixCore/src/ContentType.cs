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
        Default = NativeFormat,
        DefaultRendition = NativeFormat,
        Edit = 19,
        FileData = 20,
        Html = TextHtml,
        HtmlContent = TextHtml,
        Image = TiffImage,
        ImageAnnotatedRedacted = 21,
        ImageAnnotatedRedactedConverted = 22,
        ImageJPEG = JpegImage,
        ImageTIFF = TiffImage,
        Jpeg = JpegImage,
        Mhtml = 23,
        NORMAL = 24,
        Native = NativeFormat,
        NativeFileFormat = NativeFormat,
        NativeRendition = NativeFormat,
        None = 25,
        NotSet = AutoDetect,
        OLEPDF = 26,
        Original = NativeFormat,
        Pdf = PDF,
        PdfAnnotated = 27,
        PrintFormat = 28,
        PublicUri = 29,
        SVG = 30,
        Text = PlainText,
        TextContent = PlainText,
        TextHTML = TextHtml,
        TextPageContent = 31,
        TextPlain = PlainText,
        TextXML = TextXml,
        TiffContent = TiffImage,
        Treatment = 32,
        Unspecified = AutoDetect,
        XFD_CONTENT = 33,
    }
}
