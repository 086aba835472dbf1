/*
 * Models the navigation options of the viewer, with child switches for going to a page and for
 * moving to the next or previous document.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class NavigationFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        public Feature gotoPage { get; set; }
        public Feature nextDocument { get; set; }
        public Feature previousDocument { get; set; }

        public NavigationFeature()
        {
            // Children start with both flags false.
            gotoPage = new Feature();
            nextDocument = new Feature();
            previousDocument = new Feature();
        }
    }
}
