namespace Meldanix.Workflow
{
    /// <summary>
    /// Marks a life cycle of the legacy workflow engine.
    /// </summary>
    public interface ILegacyLifeCycle
    {
    }
}
