/*
 * Holds the thumbnail panel's visible and enabled flags plus whether it is collapsed, which
 * defaults to false.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class ThumbnailsFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        public bool isCollapsed { get; set; }
    }
}
