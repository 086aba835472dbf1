using System.Text;

namespace Meldanix.Core
{
    /// <summary>
    /// Properties pertaining to text generation.
    /// </summary>
    public class GPPTextProperties : IGPPTextProperties
    {
        /// <summary>
        /// Constructs a GPPTextPropreties.
        /// </summary>
        internal GPPTextProperties()
        {
        }

        /// <summary>
        /// Gets or sets whether to convert spaces into tabs.
        /// </summary>
        public bool ConvertSpaceToTab { get; set; }

        /// <summary>
        /// Gets or sets the space to tab count.
        /// </summary>
        public long? SpaceToTabCount { get; set; }

        /// <summary>
        /// Gets or sets whether or not to preserve form feeds when making the document an entire paragraph
        /// </summary>
        public bool PreserveFormFeeds { get; set; }

        /// <summary>
        /// Gets or sets whether or not to convert the document into one paragraph.
        /// </summary>
        public bool MakeOneParagraph { get; set; }

        /// <summary>
        /// Gets or sets whether to remove the header line from native format.
        /// </summary>
        public bool RemoveHeaderLine { get; set; }

        /// <summary>
        /// Gets or sets whether to remove the footer line from native format.
        /// </summary>
        public bool RemoveFooterLine { get; set; }

        /// <summary>
        /// Gets or sets the encoding to use when generating text or html.
        /// </summary>
        public Encoding TextEncoding { get; set; }

        /// <summary>
        /// Gets or sets the encoding that the client has requested. Defaults to UTF8.
        /// </summary>
        public Encoding RequestedEncoding { get; set; }

        /// <summary>
        /// Gets or sets the autonomy full text properties to use.
        /// </summary>
        public AutonomyFullTextProperties AutonomyFullTextProperties { get; set; }

        /// <summary>
        /// Gets or sets the value indicating whether to use an overlay (i.e. NotePage) font.
        /// </summary>
        public bool UseOverlayFont { get; set; }

        /// <summary>
        /// Gets or sets the overlay font ID to use for a text overlay.
        /// </summary>
        public long? FontID { get; set; }

        /// <summary>
        /// Gets or sets the bits per pixel of the text overlay.
        /// </summary>
        public uint? BitsPerPixel { get; set; }

        /// <summary>
        /// Gets or sets the width of the text overlay.
        /// </summary>
        public long? Width { get; set; }

        /// <summary>
        /// Gets or sets the height of the text overlay.
        /// </summary>
        public long? Height { get; set; }

        /// <summary>
        /// Gets or sets the horizontal offset of the text overlay.
        /// </summary>
        public long? XOffset { get; set; }

        /// <summary>
        /// Gets or sets the vertical offset of the text overlay.
        /// </summary>
        public long? YOffset { get; set; }

        /// <summary>
        /// Gets or sets the horizontal DPI of the text overlay.
        /// </summary>
        public long? XDPI { get; set; }

        /// <summary>
        /// Gets or sets the vertical DPI of the text overlay.
        /// </summary>
        public long? YDPI { get; set; }
    }
}
