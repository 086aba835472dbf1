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
        // An EIS on-ramp's system event; no caller or data gives its number.
        EISOnRamp = 19,

        // The names the configuration repository (120) reads these sources under.
        WF_SOURCE_QUEUE = Queue,
        WF_SOURCE_LIFECYCLE = LifeCycle,
        WF_SOURCE_UNITYFORM = UnityForm,
        WF_SOURCE_WORKVIEW_CLASS = WorkViewClass,
        WF_SOURCE_KEYWORD = Keyword,
        WF_SOURCE_WORKVIEW_FILTER = WorkViewFilter,
        WF_SOURCE_EIS_MESSAGE_ITEM = EISMessageItem,
        WVClass = WorkViewClass,
        // The names WorkView's workflow utility gives them (AnyEvent is its starting value before
        // the item kind is known).
        AnyEvent = None,
        Class = WorkViewClass,
        FilterCategory = WorkViewFilter,
        // Sources callers name; no caller or data gives their numbers.
        eApplication = 20,
        ExternalMessageData = 21,
        WorkItem = 22,
        Core = 23,
        Lifecycle = LifeCycle,
        // The name 120's WorkView filter gives its event source.
        WorkView = WorkViewFilter,
    }
}
