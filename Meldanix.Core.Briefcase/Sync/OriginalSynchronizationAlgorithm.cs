/*
 * Parameterless algorithm type that SyncAlgorithmFactory.Create returns as
 * ISyncrhonizationAlgorithm.
 */
namespace Meldanix.Core.Briefcase.Sync
{
    internal sealed class OriginalSynchronizationAlgorithm : ISyncrhonizationAlgorithm
    {
        public OriginalSynchronizationAlgorithm()
        {
        }
    }
}
