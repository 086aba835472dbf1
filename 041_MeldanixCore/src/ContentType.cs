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
        DWG
    }
}
