namespace Meldanix.Workflow
{
    /// <summary>
    /// A WorkView object as IManager reads, checks in and converts it. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public interface IWorkViewObjectElement
    {
    }
}
