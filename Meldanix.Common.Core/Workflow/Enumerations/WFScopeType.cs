namespace Meldanix.Common.Core.Workflow.Enumerations
{
    /// <summary>
    /// The scope a workflow item (task, event, API task) belongs to.
    /// </summary>
    public enum WFScopeType : long
    {
        None = 0,
        System = 1,
        LifeCycle = 2,
        Queue = 3,
        Shared = 4,
        Global = 5,
        Local = 6,
        ApiTask = 7,
        APITask = ApiTask,
        SystemEvent = 8,
        SystemTask = 9,
        LifecycleTask = 10,
        DocumentType = 11,
        Item = 12,
        Globalized = 13,
        Multiple = 14,
        OnBase = 15,
        State = 16,
        Visibility = 17,
        WFActionOrRule = 18,
        Workflow = 19,
    }
}
