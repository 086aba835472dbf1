/*
 * Marks a deletable repository item that removes itself through one cancellable asynchronous call.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface ISimpleDeletableRepoItem : IDeletableRepositoryItem
    {
        Task DeleteAsync(CancellationToken cancellation);
    }
}
