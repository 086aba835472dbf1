using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Repository.Items;
using Meldanix.Types;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// Keeps the relationships between a repository's items: for a parent and a relationship key,
    /// the ordered children and the data kept for each. A relationship that has not been read yet
    /// is read from the server on first use. Adding, removing or reordering a child changes the
    /// parent, so the change is saved with it.
    /// </summary>
    public interface IRelationshipManager
    {
        Task<IEnumerable<TRepositoryItem>> GetChildrenAsync<TRepositoryItem>(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation)
            where TRepositoryItem : IRepositoryItem;

        IEnumerable<TRepositoryItem> GetChildren<TRepositoryItem>(IRepositoryItem parent, RepositoryRelationshipKey childItemKey)
            where TRepositoryItem : IRepositoryItem;

        Task<IEnumerable<TRepositoryItem>> GetAllChildrenAsync<TRepositoryItem>(IRepositoryItem parent, CancellationToken cancellation)
            where TRepositoryItem : IRepositoryItem;

        Task<IEnumerable<TRepositoryItem>> GetParentsAsync<TRepositoryItem>(IRepositoryItem child, RepositoryItemType parentType, CancellationToken cancellation)
            where TRepositoryItem : IRepositoryItem;

        Task<IEnumerable<TRepositoryItem>> GetAllParentsAsync<TRepositoryItem>(IRepositoryItem child, CancellationToken cancellation)
            where TRepositoryItem : IRepositoryItem;

        Task<bool> HasAnyChildrenAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation);

        Task<bool> HasAnyParentAsync(IRepositoryItem child, RepositoryItemType parentType, CancellationToken cancellation);

        /// <summary>
        /// Adds the child at the end; false when it is already a child under this key.
        /// </summary>
        Task<bool> TryAddChildAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken));

        /// <summary>
        /// Adds the child at the end with the data its link carries (a name, an element); false
        /// when it, or a link with equal data, is already there under this key.
        /// </summary>
        Task<bool> TryAddChildAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, object data, CancellationToken cancellation = default(CancellationToken));

        bool TryAddChild(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey);

        /// <summary>
        /// Adds the child at the end; an item that is already a child is left where it is.
        /// </summary>
        Task AddChildAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation);

        /// <summary>
        /// Adds children given as relationship elements (each with the child's database ID under
        /// "ID", and the data to keep for it).
        /// </summary>
        Task AddChildrenAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, IEnumerable<Element> children, CancellationToken cancellation);

        Task<bool> RemoveChildAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken));

        bool RemoveChild(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey);

        Task<int> RemoveAllChildrenAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken));

        int RemoveAllChildren(IRepositoryItem parent, RepositoryRelationshipKey childItemKey);

        /// <summary>
        /// The 0-based position of the child under the parent, or -1 when it is not a child.
        /// </summary>
        Task<int> IndexOfAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken));

        int IndexOf(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey);

        /// <summary>
        /// Moves the child to the position; false when it is not a child or already there.
        /// </summary>
        Task<bool> MoveToIndexAsync(IRepositoryItem parent, IRepositoryItem child, int index, RepositoryRelationshipKey childItemKey, CancellationToken cancellation);

        /// <summary>
        /// Puts the children in the order given; false when the order did not change.
        /// </summary>
        Task<bool> ReSequenceChildItemsAsync(IRepositoryItem parent, IEnumerable<IRepositoryItem> newChildSequence, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken));

        Task<IRelationshipChildItemData> GetChildValueAsync(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey, CancellationToken cancellation = default(CancellationToken));

        IRelationshipChildItemData GetChildValue(IRepositoryItem parent, IRepositoryItem child, RepositoryRelationshipKey childItemKey);

        Task<IEnumerable<IRelationshipChildItemData>> GetChildrenValuesAsync(IRepositoryItem parent, RepositoryRelationshipKey childItemKey, CancellationToken cancellation);

        IEnumerable<IRelationshipChildItemData> GetChildrenValues(IRepositoryItem parent, RepositoryRelationshipKey childItemKey);

        /// <summary>
        /// Forgets every relationship the item takes part in, as parent or child.
        /// </summary>
        Task DropItemAsync(IRepositoryItem item, CancellationToken cancellation);

        /// <summary>
        /// Drops what is known of the relationships whose parents are of the given types, so that
        /// they are read again from the server on next use.
        /// </summary>
        Task RefreshAsync(IEnumerable<RepositoryItemType> parentItemTypes, CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Reads from the server, unless already known, the relationship under the key of every
        /// parent of the given type.
        /// </summary>
        Task EnsureParentToChildRelationshipRetrievedAsync(RepositoryItemType parentType, RepositoryRelationshipKey relationshipKey, CancellationToken cancellation);

        /// <summary>
        /// Reads from the server every relationship not yet known.
        /// </summary>
        Task EnsureAllRelationshipsRetrievedAsync(CancellationToken cancellation, IProgress<RepositoryProgressInfo> progress);

        /// <summary>
        /// Forgets every relationship.
        /// </summary>
        void Clear();
    }
}
