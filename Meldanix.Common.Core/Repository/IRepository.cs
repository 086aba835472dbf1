using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// A configuration repository: the items of one system, read from and saved to the server.
    /// A lookup that finds nothing gives null (or false), not an exception.
    /// </summary>
    public interface IRepository
    {
        RepositoryState State { get; }

        Task<T> TryGetRepositoryItemAsync<T>(ItemID id) where T : class, IRepositoryItem;

        Task<T> TryGetRepositoryItemAsync<T>(ItemID id, CancellationToken cancellation) where T : class, IRepositoryItem;

        Task<T> TryGetRepositoryItemAsync<T>(RepositoryItemType itemType, long databaseId) where T : class, IRepositoryItem;

        Task<T> TryGetRepositoryItemAsync<T>(RepositoryItemType itemType, long databaseId, CancellationToken cancellation) where T : class, IRepositoryItem;

        bool TryGetRepositoryItem<T>(ItemID id, out T item) where T : class, IRepositoryItem;

        bool TryGetRepositoryItem(ItemID id, out IRepositoryItem repositoryItem);

        Task<IEnumerable<IRepositoryItem>> GetRepositoryItemsAsync(RepositoryItemType type);

        /// <summary>
        /// Gives a new (negative, not yet saved) database ID for an item of the given type.
        /// </summary>
        long AllocateNewID(RepositoryItemType repositoryItemType);

        /// <summary>
        /// The database ID that an item saved under oldDatabaseID now has, or null when it has not
        /// been renumbered.
        /// </summary>
        Task<long?> TryGetUpdatedDatabaseIDAsync(RepositoryItemType repositoryItemType, long oldDatabaseID, CancellationToken cancellation);
    }
}
