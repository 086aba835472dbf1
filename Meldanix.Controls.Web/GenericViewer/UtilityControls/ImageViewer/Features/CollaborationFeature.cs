/*
 * Holds the collaboration switch of the image viewer: its own visible and enabled flags plus one
 * child switch for adding a workspace.
 */
#nullable enable

namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class CollaborationFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        #pragma warning disable SA1205 // Partial elements should declare access
        public Feature addWorkSpace { get; set; }
        #pragma warning restore SA1205 // Partial elements should declare access

        public CollaborationFeature()
        {
            // Both flags default to false, so the child starts hidden and disabled.
            addWorkSpace = new Feature();
        }
    }
}
