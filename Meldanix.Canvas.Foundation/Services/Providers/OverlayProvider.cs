/*
 * Reports two overlay values for a rendition: whether the overlay is forced on and whether it is
 * the default. Both come from the view flags of the document's overlay item, checked separately
 * for the Document display type and for all other display types.
 */
using Meldanix.Common;
using Meldanix.Canvas.Common.Modules.DocumentViewer.Interfaces;
using Meldanix.Core;

namespace Meldanix.Canvas.Foundation.Services.Providers
{
    internal sealed class OverlayProvider : IOverlayProvider
    {
        public OverlayInformation GetOverlayInformation(IRendition rendition)
        {
            Guard.VerifyArgumentNotNull(rendition, nameof(rendition));
            // Both values stay false when the document has no overlay item.
            bool overlayForceApply = false;
            bool overlayIsDefault = false;

            var meldanixOverlay = ((Rendition)rendition).Document.GetOverlayItem();

            if (meldanixOverlay != null)
            {
                bool isDocument = (rendition.FileType.DisplayType == DisplayType.Document);
                var flags = meldanixOverlay.ViewFlags;
                // Branches are tried in order and the first set flag wins, so the NoOptionMaintain
                // flags outrank the Default flags, which outrank the overlay-option flags.
                // Example: a Document rendition with both NoOptionMaintainTextOverlayDisplay and
                // DefaultTextOverlayDisplay set yields forced false and default true.
                if (isDocument && flags.IsFlagSet(OverlayItem.Flags.NoOptionMaintainTextOverlayDisplay))
                {
                    overlayForceApply = false;
                    overlayIsDefault = true;
                }
                else if (isDocument && flags.IsFlagSet(OverlayItem.Flags.DefaultTextOverlayDisplay))
                {
                    overlayForceApply = true;
                    overlayIsDefault = true;
                }
                else if (!isDocument && flags.IsFlagSet(OverlayItem.Flags.NoOptionMaintainImageOverlayDisplay))
                {
                    overlayForceApply = false;
                    overlayIsDefault = true;
                }
                else if (!isDocument && flags.IsFlagSet(OverlayItem.Flags.DefaultImageOverlayDisplay))
                {
                    overlayForceApply = true;
                    overlayIsDefault = true;
                }
                else if (isDocument && flags.IsFlagSet(OverlayItem.Flags.NoTextOverlayOption))
                {
                    overlayForceApply = false;
                    overlayIsDefault = false;
                }
                else if (!isDocument && flags.IsFlagSet(OverlayItem.Flags.NoImageOverlayOption))
                {
                    overlayForceApply = false;
                    overlayIsDefault = false;
                }
                else
                {
                    // An overlay with none of the relevant flags for its display type gives forced
                    // true and default false.
                    overlayForceApply = true;
                    overlayIsDefault = false;
                }
            }

            return new OverlayInformation(overlayForceApply, overlayIsDefault);
        }
    }
}
