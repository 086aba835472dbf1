namespace Meldanix.Workflow.Tasks
{
    /// <summary>
    /// A task configuration value that names an item either by its ID or by its name (the
    /// DisplayItems of a form task).
    /// </summary>
    public interface IItemIDOrNameWrapper
    {
    }
}
