using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    /// <summary>
    /// A lifecycle or queue, each of which can have workflow events assigned.
    /// </summary>
    public interface ILifeCycleOrQueue : IRepositoryItem
    {
        /// <summary>
        /// Returns the workflow events that are assigned to this <see cref="ILifeCycleOrQueue"/>
        /// This lazy loads if this is the first time this has been accessed.
        /// </summary>
        /// <param name="cancellation">An object used to propagate a cancellation notification.</param>
        Task<IEnumerable<WFEvent>> GetWorkflowEventsAsync(CancellationToken cancellation = default);
    }
}
