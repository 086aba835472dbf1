/*
 * Holds workflow options as four public child fields under the group's flags, with HideAll to turn
 * the group and every child off together.
 */
namespace Meldanix.Controls.Web.GenericViewer.UtilityControls.ImageViewer.Features
{
    #pragma warning disable SA1649 // File name must match first type name
    public class WorkflowFeature : Feature
    #pragma warning restore SA1649 // File name must match first type name
    {
        #pragma warning disable SA1401 // Fields should be private
        public Feature executeWorkflow;
        public Feature showWorkflowQueues;
        public Feature openWorkflowItem;
        public Feature systemTasks;
        #pragma warning restore SA1401 // Fields should be private

        public WorkflowFeature()
        {
            executeWorkflow = new Feature();
            showWorkflowQueues = new Feature();
            openWorkflowItem = new Feature();
            systemTasks = new Feature();
        }

        /// <summary>
        /// Calls Hide on the group and on each field in turn; because the fields are public and
        /// settable, one set to null makes this throw NullReferenceException.
        /// </summary>
        public void HideAll()
        {
            this.Hide();
            executeWorkflow.Hide();
            showWorkflowQueues.Hide();
            openWorkflowItem.Hide();
            systemTasks.Hide();
        }
    }
}
