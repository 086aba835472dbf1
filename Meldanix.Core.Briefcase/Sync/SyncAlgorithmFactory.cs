namespace Meldanix.Core.Briefcase.Sync
{
    /// <summary>
    /// Creates an <see cref="ISyncrhonizationAlgorithm"/> instance.
    /// </summary>
    public static class SyncAlgorithmFactory
    {
        /// <summary>
        /// Creates an instance of an <see cref="ISyncrhonizationAlgorithm"/>.
        /// </summary>
        public static ISyncrhonizationAlgorithm Create()
        {
            // Always returns the one algorithm shown; there is no selection.
            return new OriginalSynchronizationAlgorithm();
        }
    }

}
