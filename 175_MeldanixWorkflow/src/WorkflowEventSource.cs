using System;

namespace Meldanix.Workflow
{
    /// <summary>
    /// The sources that can raise a workflow event
    /// </summary>
    [Serializable]
    public enum WorkflowEventSource
    {
        /// <summary>
        /// Zero is the default value, so an event with no source set reports None.
        /// </summary>
        None = 0,

        /// <summary>
        /// These numbers may be persisted, so existing values should keep their numbers.
        /// </summary>
        Queue = 1,

        LifeCycle = 2,

        UnityForm = 3,

        WorkViewClass = 4,

        Keyword = 5,

        WorkViewFilter = 6,

        EISMessageItem = 7,
        Extensibility = 8,
        Notification = 9,
        Repository = 10,
        Thick = 11,
    }
}
