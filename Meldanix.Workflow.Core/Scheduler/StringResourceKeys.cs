/*
 * Holds string constants that name localized resources. Each value matches its identifier, so
 * renaming a constant without renaming its resource entry makes lookups by the new value find no
 * text.
 */
namespace Meldanix.Workflow.Core.Scheduler
{
    /// <summary>
    /// Keys of the localized strings the workflow scheduler reads with Strings.GetString; each key
    /// is the resource name itself.
    /// </summary>
    internal static class StringResourceKeys
    {
        public const string STR_RC_CONVERTED_PARA_ELAPSED_PARAM = "STR_RC_CONVERTED_PARA_ELAPSED_PARAM";
        public const string STR_RC_ITEMS_PROCESSED = "STR_RC_ITEMS_PROCESSED";
        public const string STR_RC_LIFECYCLE = "STR_RC_LIFECYCLE";
        public const string STR_RC_QUEUE = "STR_RC_QUEUE";
        public const string STR_RC_QUEUES = "STR_RC_QUEUES";
        public const string STR_RC_TIMER = "STR_RC_TIMER";
        public const string STR_RC_TIMERCONV_TO_LEGACY_TYPE = "STR_RC_TIMERCONV_TO_LEGACY_TYPE";
        public const string STR_RC_TIMERNOTCONV_ALREADY_CLASSICTIMER = "STR_RC_TIMERNOTCONV_ALREADY_CLASSICTIMER";
        public const string STR_RC_TIMER_ALL_QUEUES = "STR_RC_TIMER_ALL_QUEUES";
        public const string STR_RC_TIMER_CONVERTED = "STR_RC_TIMER_CONVERTED";
        public const string STR_RC_UNABLE_CONVTIMER_NOT_EXISTS = "STR_RC_UNABLE_CONVTIMER_NOT_EXISTS";
        /// <summary>
        /// This key differs from the one above only by its trailing digit, so each of the two needs
        /// its own entry in the resources.
        /// </summary>
        public const string STR_RC_UNABLE_CONVTIMER_NOT_EXISTS2 = "STR_RC_UNABLE_CONVTIMER_NOT_EXISTS2";
        public const string STR_RC_UNABLE_CONVTIMER_WASNOTLEGACY = "STR_RC_UNABLE_CONVTIMER_WASNOTLEGACY";
        public const string STR_RC_WFTIMER_CONVERSION_PARAM = "STR_RC_WFTIMER_CONVERSION_PARAM";
        public const string STR_RC_WFTIMER_CONV_REPORT = "STR_RC_WFTIMER_CONV_REPORT";
        /// <summary>
        /// A key added to this class needs a resource entry with exactly the same name.
        /// </summary>
        public const string STR_RC_WORKFLOW = "STR_RC_WORKFLOW";
    }
}
