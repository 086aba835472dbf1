namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// The messages a task type's configuration shows.
    /// </summary>
    public interface IConfigurationMessages
    {
    }
}
