namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.Core
{
    /// <summary>
    /// Fully qualified names of the core's external keyword data script executor classes.
    /// </summary>
    public static class EventExecutorNames
    {
        /// <summary>
        /// Name for <see cref="ExternalAutofillKeysetEventExecutor"/>.
        /// </summary>
        public static readonly string IExternalAutofillKeysetScript =
            typeof(ExternalAutofillKeysetEventExecutor).FullName;

        /// <summary>
        /// Name for <see cref="ExternalKeywordDataSetEventExecutor"/>.
        /// </summary>
        public static readonly string IExternalKeywordDataSetScript =
            typeof(ExternalKeywordDataSetEventExecutor).FullName;
    }
}
