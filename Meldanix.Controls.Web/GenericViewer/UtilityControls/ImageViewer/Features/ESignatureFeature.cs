/*
 * Carries the electronic signature switch of the viewer with two child switches, one for capturing
 * and one for saving a signature, each toggled through the Feature flags.
 */
#nullable enable

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class ESignatureFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        #pragma warning disable SA1205 // Partial elements should declare access
        public Feature captureSignature { get; set; }
        public Feature saveSignature { get; set; }
        #pragma warning restore SA1205 // Partial elements should declare access

        public ESignatureFeature()
        {
            // New children start with visible and enabled both false.
            captureSignature = new Feature();
            saveSignature = new Feature();
        }
    }
}
