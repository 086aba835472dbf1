namespace Meldanix.Workflow
{
    /// <summary>
    /// The base query of IManager.ExecuteQuery. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public class QueueQueryBaseInfo
    {
    }
}
