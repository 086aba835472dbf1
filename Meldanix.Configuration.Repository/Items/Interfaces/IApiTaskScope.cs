/*
 * Scope for items tied to an API task: the task's ID is read directly, while the WFApiTask itself
 * loads asynchronously with cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Configuration.Repository.Items.Workflow;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IApiTaskScope : IScope, IWFScope
    {
        ItemID ApiTaskID { get; }
        Task<WFApiTask> GetApiTaskAsync(CancellationToken cancellation);
    }
}
