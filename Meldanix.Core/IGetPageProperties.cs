/*
 * Groups page retrieval options into general, HTML, image, overlay and text sections, alongside
 * flip, print font, e-form and keyset expansion settings.
 */
using Meldanix.Rendering.Common;
using Meldanix.StateStore;

namespace Meldanix.Core
{
    public interface IGetPageProperties
    {
        bool IsNewForm { get; set; }
        long? PrintFontID { get; set; }
        string UnityFormHttpServiceRoot { get; set; }
        PageFlip PageFlip { get; set; }
        IDocumentType TargetEFormDocumentType { get; set; }
        /// <summary>
        /// The sections are get-only, so callers set values on them instead of replacing them.
        /// </summary>
        IGPPGeneralProperties GeneralProperties { get; }
        IGPPHtmlProperties HtmlProperties { get; }
        IGPPImageProperties ImageProperties { get; }
        IGPPOverlayProperties OverlayProperties { get; }
        IGPPTextProperties TextProperties { get; }
        Meldanix.Core.Keysets.KeysetExpansionProperties KeysetExpansionProperties { get; }
    }
}
