namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// A page of a task type's configuration editor.
    /// </summary>
    public interface ITaskTypeConfigurationPage
    {
        /// <summary>Gets the caption of the page.</summary>
        string Caption { get; }

        /// <summary>Gets the control that edits the page.</summary>
        System.Windows.Controls.Control GetControl();
    }
}
