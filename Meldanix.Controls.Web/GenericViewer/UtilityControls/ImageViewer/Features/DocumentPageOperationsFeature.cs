/*
 * Describes page and document editing options as a parent Feature with five child Features, one
 * each for adding, deleting and reordering pages, revision handling and document creation.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class DocumentPageOperationsFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        public Feature addPage { get; set; }
        public Feature deletePage { get; set; }
        public Feature createDeleteRevisions { get; set; }
        public Feature createDocument { get; set; }
        public Feature reorderPage { get; set; }

        public DocumentPageOperationsFeature()
        {
            // Each child is created with both flags false, so every action starts hidden and
            // disabled until it is shown.
            addPage = new Feature();
            deletePage = new Feature();
            createDeleteRevisions = new Feature();
            createDocument = new Feature();
            reorderPage = new Feature();
        }
    }
}
