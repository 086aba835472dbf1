using System;
using System.Collections.Generic;
using System.IO;
using Datalogics.PDFL;
using Meldanix.PDF.Annotations;
using Meldanix.Logging;
using System.Drawing;
using Image = Meldanix.Drawing.IImage;

namespace Meldanix.PDF
{
    public enum TextLocation
    {
        TopLeft,
        TopCenter,
        TopRight,

        BottomLeft,
        BottomCenter,
        BottomRight,

        Center,
        CenterVertical,
        CenterHorizontal,
    }

    // These codes translate into colloquially known error descriptions. Applications wishing to handle
    // specific errors such as ones involving encrypted documents and passwords have to handle unexpected
    // state. By translating these unexpected states to known respective codes it becomes possible to query
    // real error states.
    public enum DatalogicsErrorCodes : long
    {
        //these error codes are typically already caught by the FDS exception hierarchy
        cosSynErrNoHeader = unchecked(0x20020001),
        /// <summary>
        /// Has the same value as pdErrNeedPassword; the two names cannot be told apart by value.
        /// </summary>
        cosErrCryptAuthFailed = unchecked(0x40030027),
        securityPlugInNotFound = unchecked(0x40030029),
        xfaPDFNotAllowed = unchecked(0x4003007E),

        //these error codes are not handled by the FDS exception hierarchy.  As such we are using the associated error codes.
        pdErrNeedPassword = unchecked(0x40030027),
        encryptedActionNotAllowed = unchecked(0x40030028),
    }

    /// <summary>
    /// PDF service operations. Implementations own any resources they create and release them in
    /// Dispose.
    /// </summary>
    public interface IPDF : IDisposable
    {
        long GetPageCount(Stream stream);
        bool EnumerateAvailableFonts(List<string> fonts);

        Image GetImage(Stream stream, long pageNumber, ImageRenderingProperties props);

        Stream GeneratePDFPacket(Stream stream, PDFPacketProperties props);

        Stream ConvertXPSToPDF(string XPSFilename);
        string CreatePDF(List<string> listOfFiles);
        FileStream CreateTiffFromPDFStream(Stream stream, ref int dpi);
        bool ProcessPDF(Stream stream, Stream output, List<PageAssemblyAttributes> pageAssemblyList, List<WatermarkAttributes> watermarkList);
        void GetPageInfo(Stream stream, PageInfoProperties props);
        string GetPDFFromStream(Stream stream, long pageNumber, PDFDocument.PDFContentType contentType);
        string ApplyMarkupsToPDF(Stream stream, List<MarkupRenderingInformation> markups, bool bypassEditLicense = false);
    }
}
