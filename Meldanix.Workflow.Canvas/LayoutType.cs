namespace Meldanix.Workflow.Canvas
{
    /// <summary>
    /// Kind of a user's saved client layout, stored in the layout row's priority column:
    /// the user's default layout or the most recent workspace.
    /// </summary>
    public enum LayoutType : long
    {
        Default = 0,
        RecentWorkspace = 1
    }
}
