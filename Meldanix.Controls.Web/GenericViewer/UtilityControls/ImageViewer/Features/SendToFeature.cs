/*
 * Lists the targets a document can be sent to, each a child Feature under the group's flags, and
 * offers HideAll to switch the whole group off in one call.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class SendToFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        public Feature file { get; set; }
        public Feature clipboard { get; set; }
        public Feature printQueue { get; set; }
        public Feature internalUser { get; set; }
        public Feature envelope { get; set; }
        public Feature map { get; set; }
        public Feature docPop { get; set; }
        public Feature createNewDocument { get; set; }
        public Feature mail { get; set; }

        public SendToFeature()
        {
            file = new Feature();
            clipboard = new Feature();
            printQueue = new Feature();
            internalUser = new Feature();
            envelope = new Feature();
            map = new Feature();
            docPop = new Feature();
            createNewDocument = new Feature();
            mail = new Feature();
        }

        /// <summary>
        /// Sets both flags false on the group itself and on each of the nine targets; a target
        /// property added to the class must also be added here, or HideAll leaves it as it was.
        /// </summary>
        public void HideAll()
        {
            this.Hide();
            file.Hide();
            clipboard.Hide();
            printQueue.Hide();
            internalUser.Hide();
            envelope.Hide();
            map.Hide();
            docPop.Hide();
            createNewDocument.Hide();
            mail.Hide();
        }
    }
}
