namespace Meldanix.WorkView
{
    /// <summary>
    /// The names of the workflow session properties WorkView sets and reads around its workflow
    /// events; each is the legacy string constant of its name.
    /// </summary>
    public static class WorkflowPropertyNamesForWorkView
    {
        /// <summary>The message a workflow event returns to WorkView.</summary>
        public const string MessagePropertyName = "Message";

        /// <summary>Suppresses the screen actions after the workflow event.</summary>
        public const string ScreenActionSuppressionPropertyName = "ScreenActionSuppression";

        /// <summary>The document handle of the document an object event works on.</summary>
        public const string DocNumPropertyName = "Docnum";

        /// <summary>Whether an attach made a new document ("New") or updated one ("Update").</summary>
        public const string ActionTypePropertyName = "ActionType";

        /// <summary>The name of the WorkView object event being executed.</summary>
        public const string WorkviewObjectEventName = "WorkviewObjectEvent";
    }
}
