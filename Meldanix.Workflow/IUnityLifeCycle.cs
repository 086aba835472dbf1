namespace Meldanix.Workflow
{
    /// <summary>
    /// Marks a life cycle of the unity workflow engine.
    /// </summary>
    public interface IUnityLifeCycle
    {
    }
}
