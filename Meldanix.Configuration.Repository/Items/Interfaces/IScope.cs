/*
 * Base scope contract: a repository item that loads its ScopedToIdList asynchronously, with
 * cancellation.
 */
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IScope : IRepositoryItem
    {
        Task<ScopedToIdList> GetScopedToAsync(CancellationToken cancellation);
    }
}
