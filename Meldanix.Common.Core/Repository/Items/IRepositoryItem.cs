using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;

namespace Meldanix.Common.Core.Repository.Items
{
    /// <summary>
    /// An item held in a configuration repository: its ID, names, the repository it belongs to,
    /// and the items it is related to.
    /// </summary>
    public interface IRepositoryItem : IComparable<IRepositoryItem>
    {
        ItemID ID { get; }

        string Name { get; }

        string DisplayName { get; }

        IRepository Repository { get; }

        RepositoryItemType RepositoryItemType { get; }

        Task<string> GetNameAsync();

        Task<string> GetDisplayNameAsync();

        Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation);

        IEnumerable<IRepositoryItem> GetParents(params RepositoryItemType[] itemTypes);

        Task<IEnumerable<T>> GetParentsAsync<T>(CancellationToken cancellation, params RepositoryItemType[] itemTypes)
            where T : class, IRepositoryItem;

        IEnumerable<IRepositoryItem> GetChildren();

        Task<IEnumerable<IRepositoryItem>> GetChildrenAsync(CancellationToken cancellation);
    }
}
