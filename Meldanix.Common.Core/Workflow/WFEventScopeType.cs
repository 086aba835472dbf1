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
        // The configuration repository's event handler (017) names a life cycle's events so.
        Life = LifeCycle,
    }
}
