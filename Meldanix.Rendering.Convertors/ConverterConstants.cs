namespace Meldanix.Rendering.Convertors
{
    /// <summary>
    /// Defaults to None. EmbeddedImages will force images from an email to be embedded
    /// inside the output HTML document.
    /// </summary>
    public enum HtmlFormatOptions
    {
        /// <summary>
        /// None is the default value of the enum.
        /// </summary>
        None,
        EmbeddedImages,
        SemanticHtml,
        /// <summary>
        /// Agenda/minutes publishing asks for style sheet links relative to the published page.
        /// </summary>
        RelativeCssLinks,
    }

    public enum TargetFileType
    {
        /// <summary>
        /// TIFF conversion format.
        /// </summary>
        Tiff,

        /// <summary>
        /// PDF conversion format.
        /// </summary>
        Pdf,

        /// <summary>
        /// HTML conversion format.
        /// </summary>
        Html,

        /// <summary>
        /// DOCX conversion format.
        /// </summary>
        Docx,

        /// <summary>
        /// PDF/A-1a conversion format.
        /// </summary>
        PdfA1a,

        /// <summary>
        /// PDF/A-1b conversion format.
        /// </summary>
        PdfA1b,
        DOCX = Docx,
        PDF = Pdf,
        TIFF = Tiff,
        /// <summary>
        /// Image conversion: the converters write images as TIFF.
        /// </summary>
        Image = Tiff,
        // Agenda/minutes' names of the Word 2007 (Open XML) document it converts to.
        Open = Docx,
        Word2007Open = Docx,
        /// <summary>
        /// Document composition's names: an archival PDF is PDF/A-1b; the converters write no
        /// linearized PDF, so a linearized request gets a plain PDF.
        /// </summary>
        PDF_A = PdfA1b,
        PDFLinear = Pdf,
    }
}
