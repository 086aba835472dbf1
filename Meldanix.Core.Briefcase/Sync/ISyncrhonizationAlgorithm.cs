namespace Meldanix.Core.Briefcase.Sync
{
    /// <summary>
    /// An algorithm that synchronizes a briefcase; <see cref="SyncAlgorithmFactory"/> makes it.
    /// </summary>
    public interface ISyncrhonizationAlgorithm
    {
    }
}
