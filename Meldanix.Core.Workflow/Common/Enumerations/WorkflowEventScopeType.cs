namespace Meldanix.Core.Workflow.Common.Enumerations
{
    /// <summary>
    /// The scope of a workflow event.
    /// </summary>
    public enum WorkflowEventScopeType : long
    {
        LifeCycle = 1,
        Queue = 2,
    }
}
