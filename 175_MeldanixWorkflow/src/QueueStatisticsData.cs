namespace Meldanix.Workflow
{
    /// <summary>
    /// Queue processing statistics, as IManager returns them. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public class QueueStatisticsData
    {
    }
}
