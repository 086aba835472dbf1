namespace Meldanix.Workflow
{
    /// <summary>
    /// Trace levels for workflow diagnostics
    /// </summary>
    public enum WorkflowTraceLevel : long
    {
        /// <summary>
        /// Levels rise in verbosity from zero, so a numeric "level &gt;= X" test enables X and
        /// every less verbose level.
        /// </summary>
        NotEnabled = 0L,

        Error = 1L,

        Warn = 2L,

        Info = 3L,

        Trace = 4L,

        /// <summary>
        /// Debug is the highest value, so enabling it passes every other level's threshold.
        /// </summary>
        Debug = 5L
    }
}
