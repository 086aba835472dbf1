/*
 * Settings read by DocumentPrintRenderer: page ranges, overlay and note options, print font and
 * flow flags decide how each rendition is rendered and assembled.
 */
namespace Meldanix.Core
{
    public class DocumentPrintRenderingProperties
    {
        public enum PrintContentType
        {
            PDF
        }
        public DocumentPrintRenderingProperties()
        {
        }

        public PageRangeSet PageRanges { get; set; }

        public OverlaySetting OverlaySettings { get; set; }

        public OverlayType OverlayType { get; set; }

        public bool RenderNoteAnnotations { get; set; }

        public bool RenderNoteText { get; set; }

        public long PrintFontID { get; set; }

        public bool RenderNoteTextAfterEachRendition { get; set; }



        /// <summary>
        /// Has no setter and the constructor leaves it at its default, PDF, the enum's only member.
        /// </summary>
        public PrintContentType ContentType { get; }

        public bool ContinuousFlow { get; set; }

        public bool UseHeader { get; set; }

        public bool HeaderOnTop { get; set; }

        public bool PrintUsernameInHeader { get; set; }

        public bool PrintDateInHeader { get; set; }

        public bool PrintTimeInHeader { get; set; }

        public bool PrintCurrentPageInHeader { get; set; }
    }
}
