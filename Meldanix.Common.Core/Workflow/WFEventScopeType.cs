namespace Meldanix.Common.Core.Workflow
{
    /// <summary>
    /// The scope of a workflow event.
    /// </summary>
    public enum WFEventScopeType : long
    {
        LifeCycle = 0,
        Queue = 1,
        Collection = 2,
    }
}
