namespace Meldanix.Workflow
{
    /// <summary>
    /// The version of a life cycle, as IManager.GetLifeCycleVersionInfo returns it. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public class LifeCycleVersionInfo
    {
    }
}
