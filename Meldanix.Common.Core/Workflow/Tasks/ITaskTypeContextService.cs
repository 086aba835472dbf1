using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Updates the configuration context of a task.
    /// </summary>
    public interface ITaskTypeContextService
    {
        /// <summary>Updates the context from the task's configuration.</summary>
        Task UpdateConfigurationContextAsync(IRepository repository, ITaskConfiguration configuration, IConfigurationContext context, UpdateConfigurationContextType updateContextType, CancellationToken cancellation);
    }
}
