using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;
using Meldanix.Workflow.Tasks;

namespace Meldanix.Common.Core.Workflow.Tasks
{
    /// <summary>
    /// Lists the repository items and properties a task's configuration depends on.
    /// </summary>
    public interface ITaskTypeDependencyService
    {
        /// <summary>Gets the items the configuration refers to.</summary>
        Task<IEnumerable<ItemID>> GetDependenciesAsync(IRepository repository, ITaskConfiguration configuration, CancellationToken cancellation);

        /// <summary>Gets the names of the properties the configuration reads or writes.</summary>
        IEnumerable<string> GetPropertyNames(ITaskConfiguration configuration);
    }
}
