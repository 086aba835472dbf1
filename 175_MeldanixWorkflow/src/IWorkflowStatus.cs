namespace Meldanix.Workflow
{
    /// <summary>
    /// The workflow status of a document, as IManager returns it. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public interface IWorkflowStatus
    {
    }
}
