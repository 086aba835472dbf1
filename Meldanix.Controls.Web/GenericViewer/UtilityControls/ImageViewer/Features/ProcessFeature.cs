/*
 * Groups image processing options, rotating all pages by 180 degrees, inverting, and saving a
 * rotation, each a child Feature under the group's own flags.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class ProcessFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        public Feature rotateAllPages180 { get; set; }
        public Feature invert { get; set; }
        public Feature saveRotation { get; set; }

        public ProcessFeature()
        {
            // All three start hidden and disabled.
            rotateAllPages180 = new Feature();
            invert = new Feature();
            saveRotation = new Feature();
        }
    }
}
