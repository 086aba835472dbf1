namespace Meldanix.Workflow.CoreAbstractions.Meldanix.Core.Unity
{
    /// <summary>
    /// A workflow unity script as the workflow caches list it: found in those lists by its ID or
    /// its name.
    /// </summary>
    public interface ICoreAbsScriptedOperation : global::Meldanix.ICoreObjectIndexedById, global::Meldanix.ICoreObjectIndexedByName
    {
    }
}
