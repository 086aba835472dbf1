/*
 * Format-neutral options for fetching a page: the content type, page number and page, printing,
 * note rendering, backing stream handling, and nested media, section and PDF settings.
 */
using Meldanix.Common.Core;
using Meldanix.Core.Media;
using Meldanix.Drawing;

namespace Meldanix.Core
{
    public interface IGPPGeneralProperties
    {
        bool RenderNoteAnnotations { get; set; }
        bool RenderNoteText { get; set; }
        bool TakeOwnershipOfBackingFileStream { get; set; }
        bool ForceToBackingFileStream { get; set; }
        bool ForPrinting { get; set; }
        /// <summary>
        /// Nullable, so having no page number is distinct from page zero.
        /// </summary>
        long? PageNumber { get; set; }
        /// <summary>
        /// Filename or URL of the external resource location to link to.
        /// </summary>
        string ExternalUrl { get; set; }
        ContentType ContentType { get; set; }
        DocumentPage DocumentPage { get; set; }
        MediaStreamGeneratorProperties MediaStreamGeneratorProperties { get; set; }
        PageSectionExtent PageSectionExtent { get; set; }
        PDFGeneratorProperties PDFProperties { get; set; }
    }
}
