namespace Meldanix.Workflow
{
    /// <summary>
    /// Options of IManager.GetProcessById. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public class GetProcessOptions
    {
    }
}
