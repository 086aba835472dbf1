namespace Meldanix.Controls.Web.DocumentSelect
{
    /// <summary>
    /// Represents the context menu type being used in the client control.
    /// </summary>
    public enum ContextMenuType
    {
        /// <summary>
        /// Represents the default context menu.
        /// </summary>
        Default,

        /// <summary>
        /// Represents the context menu for the client control in workflow.
        /// </summary>
        Workflow
    }
}
