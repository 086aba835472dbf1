/*
 * Repository item that holds content type creator items. It has synchronous and asynchronous forms
 * of both the existence check and the listing, plus asynchronous add and remove calls. Every
 * asynchronous member takes a cancellation token.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Configuration.Repository.Items.Interfaces
{
    public interface IContainsContentTypeCreatorAssociation : IRepositoryItem
    {
        bool HasContentTypeCreatorItems { get; }

        Task<bool> HasContentTypeCreatorItemsAsync(CancellationToken cancellation);

        IEnumerable<RepositoryItem> ContentTypeCreatorItems { get; }

        Task<IEnumerable<RepositoryItem>> GetContentTypeCreatorItemsAsync(CancellationToken cancellation);

        Task AddContentTypeCreatorItemAsync(RepositoryItem item, CancellationToken cancellation);

        Task RemoveContentTypeCreatorItemAsync(RepositoryItem item, CancellationToken cancellation);
    }
}
