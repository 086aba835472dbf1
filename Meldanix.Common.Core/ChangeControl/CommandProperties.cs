namespace Meldanix.Common.Core.ChangeControl {
    /// <summary>
    /// The names of the properties a repository command carries, as the client's commands set them.
    /// </summary>
    public static class CommandProperties {
        /// <summary>
        /// The properties of the workflow event commands.
        /// </summary>
        public static class WorkflowEvent {
            public const string EventID = "EventID";
            public const string LifeCycleID = "LifeCycleID";
            public const string QueueID = "QueueID";
            public const string ContentType = "ContentType";
            public const string EventSource = "EventSource";
            public const string EventSourceIDs = "EventSourceIDs";
        }
    }
}
