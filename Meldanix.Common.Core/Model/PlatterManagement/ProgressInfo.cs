namespace Meldanix.Common.Core.Model.PlatterManagement {
    /// <summary>Progress of a platter management job, as the percentage of its work done.</summary>
    public class ProgressInfo {
        public ProgressInfo(int percentComplete) {
            PercentComplete = percentComplete;
        }

        /// <summary>How much of the work is done, from 0 to 100.</summary>
        public int PercentComplete { get; }
    }
}
