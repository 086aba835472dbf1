namespace Meldanix.Workflow
{
    /// <summary>
    /// The result of IManager.ExecuteSystemWork. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public class ExecuteSystemWorkResult
    {
    }
}
