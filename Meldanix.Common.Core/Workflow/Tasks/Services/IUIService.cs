namespace Meldanix.Common.Core.Workflow.Tasks.Services
{
    /// <summary>
    /// The user interface services of the host (the configuration studio).
    /// </summary>
    public interface IUIService
    {
    }
}
