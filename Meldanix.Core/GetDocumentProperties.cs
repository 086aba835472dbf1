using System;
using System.Text;

using Meldanix.Core.Media;
using Meldanix.Rendering.Common;
using Meldanix.Drawing;

namespace Meldanix.Core
{
    /// <summary>
    /// The properties used when rendering a document.
    /// </summary>
    public class GetDocumentProperties : IGetDocumentProperties, IOverlayProperties
    {
        /// <summary>
        /// Starts at the library default so an out-of-range value given to the setter leaves a
        /// usable quality in place.
        /// </summary>
        private long _compressionQuality = ImageUtility.DefaultCompression;

        /// <summary>
        /// Gets or sets the font ID if overlaying with a PrinterFont.
        /// </summary>
        public long? PrintFontID { get; set; }

        /// <summary>
        /// Gets or sets the autonomy full text properties to use.
        /// </summary>
        public AutonomyFullTextProperties AutonomyFullTextProperties { get; set; }

        /// <summary>
        /// Gets or sets our page ranges.
        /// </summary>
        public PageRangeSet PageRanges { get; set; }

        /// <summary>
        /// Gets or sets whether to convert spaces into tabs.
        /// </summary>
        public bool ConvertSpaceToTab { get; set; }

        /// <summary>
        /// Gets or sets whether or not to convert the document into one paragraph.
        /// </summary>
        public bool ConvertToSingleParagraph { get; set; }

        /// <summary>
        /// Gets or sets whether to remove the header line from native format.
        /// </summary>
        public bool RemoveHeaderLine { get; set; }

        /// <summary>
        /// Gets or sets whether to remove the footer line from native format.
        /// </summary>
        public bool RemoveFooterLine { get; set; }

        /// <summary>
        /// Gets or sets the space to tab count.
        /// </summary>
        public long? SpaceToTabCount { get; set; }

        /// <summary>
        /// Gets or sets whether or not to preserve form feeds when converting documents to paragraphs.
        /// </summary>
        public bool PreserveFormFeeds { get; set; }

        /// <summary>
        /// Gets or sets the PDF properties.
        /// </summary>
        public PDFGeneratorProperties PDFProperties { get; set; } = new PDFGeneratorProperties();

        /// <summary>
        /// Gets or sets whether to render notes as annotations in HTML.
        /// </summary>
        public bool RenderNoteAnnotations { get; set; }

        /// <summary>
        /// Gets or sets whether to render inline notes in HTML.
        /// </summary>
        public bool RenderNoteText { get; set; }

        /// <summary>
        /// Gets or sets the extent of the page being generated.
        /// </summary>
        public PageSectionExtent PageSectionExtent { get; set; }

        /// <summary>
        /// Gets or sets whether or not to render transparent image masks (i.e.
        /// transparency where 1-bit pixels are set).
        /// </summary>
        public bool RenderImageMasks { get; set; } = true;

        /// <summary>
        /// Gets or sets the rendering strategy used when returning images.
        /// </summary>
        public ImageRenderingStrategy RenderingStrategy { get; set; }

        /// <summary>
        /// Gets the DPI to be used when rendering documents.
        /// </summary>
        public int DotsPerInch { get; set; }

        /// <summary>
        /// Gets or sets whether to return the file contents backed by a FileStream class regardless if 
        /// Document Focus Server is installed or not.  The FileStream can then be cast to a FileStreamBacked class 
        /// to retrieve information about the temporary file it is backed by.
        /// </summary>
        /// <remarks>
        /// If Document Focus Server is installed, the file contents are streamed directly from the server into the temporary 
        /// file and the backing FileStream is opened but not locked allowing for reading of the file as it is being returned.
        /// On the other hand, if the file is returned over the HTTP channel the returned temporary file Stream is backed by a 
        /// FileStream but is locked.
        /// </remarks>
        public Boolean ForceToBackingFileStream { get; set; }

        /// <summary>
        /// Gets or sets whether to take ownership of the file contents returned backed by a FileStream class. If true, the
        /// caller's stream to the file contents can be closed and the file contents will be deleted as well.  Otherwise, the 
        /// caller's stream to the file contents should be closed which will delete the file contents as well.
        /// It is important to properly cast to a FileStreamBacked class to call Close(bool takeOwnershipOfBackedFile) to
        /// properly close the backing FileStream (if any).  Otherwise, if the stream is cast to a FileStream the backing 
        /// FileStream will not be closed  if takeOwnershipOfBackingFileStream is true.
        /// </summary>
        public bool TakeOwnershipOfBackingFileStream { get; set; }

        /// <summary>
        /// Gets or sets the quality of the image. Valid range is 1-100. Defaults to 75.
        /// </summary>
        /// <remarks>
        /// This currently only applies to JPEG and progressive JPEG compression.
        /// </remarks>
        public long CompressionQuality
        {
            get => _compressionQuality;
            // Values outside 1 to 100, including zero and negatives, are silently ignored and the
            // previous quality is kept.
            set { if (value > 0 && value <= 100 ) _compressionQuality = value; }
        }

        /// <summary>
        /// Gets or sets whether or not to generate a native print format.
        /// </summary>
        public bool Print { get; set; }

        /// <summary>
        /// Gets or sets the bitmask that controls the rendering of a page.
        /// </summary>
        public long ViewFlags { get; set; }

        /// <summary>
        /// Gets or sets the IRD type.
        /// </summary>
        public IrdType IrdType { get; set; }

        /// <summary>
        /// Gets or sets the encoding to use when rendering text or html.
        /// </summary>
        public Encoding TextEncoding { get; set; }

        /// <summary>
        /// Gets or sets the encoding that the client has requested. Defaults to UTF8.
        /// </summary>
        public Encoding RequestedEncoding { get; set; }

        /// <summary>
        /// Gets or sets the css media option.
        /// </summary>
        public HtmlCssMediaOptions HtmlCssMediaOption { get; set; }

        /// <summary>
        /// Gets or sets the overlay all pages setting.
        /// </summary>
        public bool OverlayAllPages { get; set; }

        /// <summary>
        /// Gets or sets the on/off property for overlays.
        /// </summary>
        public OverlaySetting OverlaySettings { get; set; }

        /// <summary>
        /// Gets or sets the type of overlays.
        /// </summary>
        public OverlayType OverlayType { get; set; }

        /// <summary>
        /// Gets or sets the resize info for rendering the image.
        /// </summary>
        public ResizeStyle ResizeInformation { get; set; }

        /// <summary>
        /// Gets the media stream generator properties for rendering snippets.
        /// </summary>
        public MediaStreamGeneratorProperties MediaStreamGeneratorProperties { get; set; } = new MediaStreamGeneratorProperties();
    }
}
