namespace Meldanix.Workflow
{
    /// <summary>
    /// The task of a document in a workflow process, as IManager returns it. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public interface IDocumentTask
    {
    }
}
