namespace Meldanix.Unity.ApplicationEnabler
{
    /// <summary>
    ///     Provides the status of how an action script triggered by a scrape
    ///     event should proceed.
    /// </summary>
    public class ApplicationEnablerScrapeScriptResults
    {
        /// <summary>
        ///     Gets a value indicating whether this is completed. The scrape should cease processing this event and scrapes should be disabled for the current file.
        /// </summary>
        public static ApplicationEnablerScrapeScriptResults Completed
        {
            // Each access builds a new instance, so results compare by reference unequal; compare
            // ExecutionStatus instead.
            get { return new ApplicationEnablerScrapeScriptResults(ApplicationEnablerInternalExecutionStatus.Completed); }
        }

        /// <summary>
        ///     Gets a value indicating whether this should continue. The scrape should continue processing the event.
        /// </summary>
        public static ApplicationEnablerScrapeScriptResults Continue
        {
            get { return new ApplicationEnablerScrapeScriptResults(ApplicationEnablerInternalExecutionStatus.Continue); }
        }

        private readonly ApplicationEnablerInternalExecutionStatus _status;

        /// <summary>
        /// Exposed as long for the internal caller, cast from the status enum.
        /// </summary>
        internal long ExecutionStatus { get { return (long)_status; } }

        private ApplicationEnablerScrapeScriptResults(ApplicationEnablerInternalExecutionStatus internalStatus)
        {
            _status = internalStatus;
        }
    }
}
