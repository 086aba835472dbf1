/*
 * Represents the encoding option and its save action, both created hidden and disabled so they
 * stay off until code turns them on.
 */
#nullable enable

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class EncodingFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        #pragma warning disable SA1205 // Partial elements should declare access
        public Feature saveEncoding { get; set; }
        #pragma warning restore SA1205 // Partial elements should declare access

        public EncodingFeature()
        {
            // These are the parent's own inherited flags; calling Show on the parent later does
            // not touch saveEncoding.
            visible = false;
            enabled = false;
            saveEncoding = new Feature()
            {
                visible = false,
                enabled = false,
            };
        }
    }
}
