namespace Meldanix.Unity.Scripts.Runtime.EventExecutors.DocumentComposition
{
    /// <summary>
    /// EventExecutor Names
    /// </summary>
    public static class EventExecutorNames
    {
        /// <summary>
        /// The fully qualified type name of the template event's executor. No such executor is in
        /// the tree yet, so the engine finds no type by this name and reports the script as not
        /// run.
        /// </summary>
        public static readonly string IDocCompTemplateEventScript =
            "Meldanix.Unity.Scripts.Runtime.EventExecutors.DocumentComposition.DocCompTemplateEventExecutor";
    }
}
