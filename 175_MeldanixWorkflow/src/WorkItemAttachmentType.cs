namespace Meldanix.Workflow
{
    /// <summary>
    /// The kind of file attached to a flow note by IManager.AddFlowNote. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public enum WorkItemAttachmentType
    {
    }
}
