namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Where a task's configuration is used (life cycle, queue, content types).
    /// </summary>
    public interface IConfigurationContext
    {
    }
}
