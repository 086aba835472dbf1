namespace Meldanix.Workflow
{
    /// <summary>
    /// What IManager reads queue and job processing statistics for. No class implements or calls <see cref="IManager"/>, so
    /// it has no members yet.
    /// </summary>
    public interface IQueueStatisticsInfo
    {
    }
}
