namespace Meldanix.Core.Unity.Metrics
{
    /// <summary>
    /// This class represents a read-only snapshot of execution information.
    /// </summary>
    internal class ProjectExecutionInfo
    {
        /// <summary>
        /// Copies the ID and version at construction, so the snapshot keeps those values even if
        /// the version object changes later.
        /// </summary>
        public ProjectExecutionInfo(
            ProjectVersion projectVersion,
            bool threwException,
            long executionTimeMilliseconds)
        {
            ProjectVersion = projectVersion;
            ProjectID = projectVersion.ID;
            Version = projectVersion.Version;
            ThrewException = threwException;
            ExecutionTime = System.TimeSpan.FromMilliseconds(executionTimeMilliseconds);
        }

        public long ProjectID { get; private set; }
        public long Version { get; private set; }
        public bool ThrewException { get; private set; }
        public System.TimeSpan ExecutionTime { get; private set; }

        /// <summary>
        /// This property is used for internal metrics aggregation.
        /// It provides an optimization to not have to reaggregate metrics,
        /// from the data object when a version is selected each time.
        /// </summary>
        internal ProjectVersion ProjectVersion { get; private set; }
    }
}
