/*
 * Whole-document retrieval options that extend the overlay settings with text, image, print, note,
 * HTML, media, PDF and page-range choices. Many of them mirror the per-format page properties,
 * collected into one flat set.
 */
using Meldanix.Core.Media;
using Meldanix.Drawing;
using Meldanix.Rendering.Common;
using System.Drawing.Printing;

namespace Meldanix.Core
{
    public interface IGetDocumentProperties : IOverlayProperties
    {
        /// <summary>
        /// Nullable, so having no print font is distinct from font zero.
        /// </summary>
        long? PrintFontID { get; set; }
        bool PreserveFormFeeds { get; set; }
        bool Print { get; set; }
        bool RemoveFooterLine { get; set; }
        bool RemoveHeaderLine { get; set; }
        bool RenderImageMasks { get; set; }
        bool ConvertSpaceToTab { get; set; }
        bool ConvertToSingleParagraph { get; set; }
        /// <summary>
        /// ForceToBackingFileStream and TakeOwnershipOfBackingFileStream also appear on
        /// IGPPGeneralProperties.
        /// </summary>
        bool ForceToBackingFileStream { get; set; }
        bool TakeOwnershipOfBackingFileStream { get; set; }
        bool RenderNoteAnnotations { get; set; }
        bool RenderNoteText { get; set; }
        bool OverlayAllPages { get; set; }
        int DotsPerInch { get; set; }
        long CompressionQuality { get; set; }
        long ViewFlags { get; set; }
        long? SpaceToTabCount { get; set; }
        HtmlCssMediaOptions HtmlCssMediaOption { get; set; }
        IrdType IrdType { get; set; }
        OverlaySetting OverlaySettings { get; set; }
        OverlayType OverlayType { get; set; }
        ImageRenderingStrategy RenderingStrategy { get; set; }
        /// <summary>
        /// RequestedEncoding and TextEncoding are kept apart: IGPPTextProperties describes one as
        /// asked for by the client and the other as detected in the text.
        /// </summary>
        System.Text.Encoding RequestedEncoding { get; set; }
        System.Text.Encoding TextEncoding { get; set; }
        AutonomyFullTextProperties AutonomyFullTextProperties { get; set; }
        MediaStreamGeneratorProperties MediaStreamGeneratorProperties { get; set; }
        PageRangeSet PageRanges { get; set; }
        PageSectionExtent PageSectionExtent { get; set; }
        PDFGeneratorProperties PDFProperties { get; set; }
        ResizeStyle ResizeInformation { get; set; }        
    }
}
