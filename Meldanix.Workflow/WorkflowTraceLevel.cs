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
        Debug = 5L,

        /// <summary>
        /// The names under which callers write at the levels above. The detail categories write at
        /// Trace, and Verbose stays the highest level.
        /// </summary>
        None = NotEnabled,
        Errors = Error,
        error = Error,
        Warning = Warn,
        Messages = Info,
        Information = Info,
        info = Info,
        Detail = Trace,
        Detailed = Trace,
        Expected = Trace,
        Integration = Trace,
        Niche = Trace,
        Packet = Trace,
        Properties = Trace,
        ResultData = Trace,
        Verbose = Debug,
        Queue = 6,
        All = Debug,
        Basic = Info,
        ErrorOccurred = Error,
        Medium = Info,
        Minimum = Error,
        Normal = Info,
        Warnings = Warn,
        DEBUG = Debug,
        ERROR = Error,
        WARNING = Warn,
        Critical = Error,
        OperationalError = Error,
        Exception = Error,
        TaskExecution = Trace,
        Standard = Info,
        Production = Info,
        FileProcessorEvent = Trace,
        Creation = Trace,
        Monitor = Trace,
        UserActions = Trace,
        // The medical chart rules' detail category.
        RulesEngine = Trace,
        // The scheduler timer's names: Off writes with no level of detail (always written, the
        // lowest level), State its state changes at Info.
        Off = NotEnabled,
        State = Info,
    }
}
