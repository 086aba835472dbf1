namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.ApplicationEnabler
{
    /// <summary>
    /// EventExecutor Names
    /// </summary>
    public static class EventExecutorNames
    {
        /// <summary>
        /// The fully qualified type name of the event executor.
        /// </summary>
        public static readonly string IApplicationEnablerScrapeEventScript = typeof(ApplicationEnablerScrapeEventExecutor).FullName!;
    }
}
