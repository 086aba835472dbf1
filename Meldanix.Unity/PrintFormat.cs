using System.Diagnostics.CodeAnalysis;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.Services;

namespace Meldanix.Unity
{
    /// <summary>
    /// This class is used when you wish to get information about a Print Format. 
    /// Print Format information can be used to support printing w/ overlay header etc.
    /// </summary>
    /// <example>
    /// The following demonstrates how to add overlays to a form
    /// <code source="..\\..\\Doc_Snippets\\PrintExamples.cs" region="PrintWithOverlay" lang="cs"/>
    /// </example>
    public sealed class PrintFormat : UnityObject, IIndexed, IIndexedByID, IIndexedByName
    {
        /// <summary>
        /// Backs OverlayDocument and is filled on first access by looking up OverlayDocumentID. A
        /// null lookup result is not kept, so each later access looks it up again.
        /// </summary>
        private Document _overlayDocument;
        /// <summary>
        /// Gets the number of pixels of white-space to print at the bottom of each page.
        /// </summary>
        public long BottomMargin { get; internal set; }

        /// <summary>
        /// Gets the Horizontal Gutter. It's used when printing more than 1 page
        /// on a printed document. 
        /// </summary>
        public long HorizontalGutter { get; internal set; }

        /// <summary>
        /// Gets the number of pixels of white-space to print at the left of each page.
        /// </summary>
        public long LeftMargin { get; internal set; }

        /// <summary>
        /// Gets the Number of Print Columns for printing multiple pages on the same print page
        /// </summary>
        public long NumberOfPrintColumns { get; internal set; }

        /// <summary>
        /// Gets the Number of Print Rows
        /// </summary>
        public long NumberOfPrintRows { get; internal set; }

        /// <summary>
        /// Gets The orientation for the printed document
        /// </summary>
        public PrintOrientation Orientation { get; internal set; }

        /// <summary>
        /// Gets The overlay document associated with this format, otherwise null
        /// </summary>
        public Document OverlayDocument => _overlayDocument ?? (_overlayDocument = Application.Core.GetDocumentByID(OverlayDocumentID));

        /// <summary>
        /// Gets if the Overlay document is Fax Compatible... this must be set when using this overlay in a Fax job.
        /// </summary>
        public bool OverlayFaxCompatible { get; internal set; }

        /// <summary>
        /// Gets if annotations are included in the print job
        /// </summary>
        public bool PrintAnnotationOnDocument { get; internal set; }

        /// <summary>
        /// Gets if the header is included in the print job
        /// </summary>
        public bool PrintCurrentPageInHeader { get; internal set; }

        /// <summary>
        /// Gets if the header includes the date or not
        /// </summary>
        public bool PrintDateInHeader { get; internal set; }

        /// <summary>
        /// Gets if the print job includes annotations after the document
        /// </summary>
        public bool PrintNoteTextAfterDocument { get; internal set; }

        /// <summary>
        /// Gets if the rendered print job includes annotations directly on the documents
        /// </summary>
        public bool PrintNoteTextOnDocument { get; internal set; }

        /// <summary>
        /// Gets if the time should be included in the header
        /// </summary>
        public bool PrintTimeInHeader { get; internal set; }

        /// <summary>
        /// Gets if the total pages should be included in the header
        /// </summary>
        public bool PrintTotalPagesInHeader { get; internal set; }

        /// <summary>
        /// Gets the number of pixels of white-space to print at the right of each page.
        /// </summary>
        public long RightMargin { get; internal set; }

        /// <summary>
        /// Gets if the format uses the document as an overlay
        /// </summary>
        public bool ShowDocumentOverlay { get; internal set; }

        /// <summary>
        /// Gets the number of pixels of white-space to print at the top of each page.
        /// </summary>
        public long TopMargin { get; internal set; }

        /// <summary>
        /// Gets the Vertical Gutter. It's used when printing more than 1 page
        /// on a printed document. 
        /// </summary>
        public long VerticalGutter { get; internal set; }

        /// <summary>
        /// Gets the Unique identifier of this Format. Use this when creating a PrintRequest... 
        /// </summary>
        public long ID { get; internal set; }

        /// <summary>
        /// Gets the format name... This will be the common/display name of the format.
        /// </summary> 
        public string Name { get; internal set; }

        /// <summary>
        /// Internal only; no public member of this class exposes it.
        /// </summary>
        internal long FontID { get; set; }

        /// <summary>
        /// Key for the lazily fetched OverlayDocument. Changing it after a document has been cached
        /// has no effect, because the cached document is returned.
        /// </summary>
        internal long OverlayDocumentID { get; set; }

        /// <summary>
        /// Only constructed inside the library; values are filled through the internal setters.
        /// </summary>
        internal PrintFormat(Application app)
            : base(app)
        { }

    }
}
