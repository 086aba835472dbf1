/*
 * Implements IRepositoryItem from an ID and a name given once to the constructor. Every name
 * member returns that same string, and each relationship query returns an empty sequence. Async
 * members return already completed tasks, and CompareTo orders items by ID.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository.Items;

namespace Meldanix.Common.Core.Repository
{
    /// <summary>
    /// A stand-in repository item with a fixed ID and name and no stored row: it belongs to no
    /// repository unless a derived class gives one, and it has no parents, children or related
    /// items. Its names never change.
    /// </summary>
    public abstract class FakeRepositoryItem : IRepositoryItem
    {
        private readonly ItemID _id;
        private readonly string _name;

        protected FakeRepositoryItem(ItemID id, string name)
        {
            _id = id;
            _name = name;
        }

        public ItemID ID => _id;

        public string Name => _name;

        public string DisplayName => _name;

        public virtual IRepository Repository => null;

        /// <summary>
        /// Taken from the ID, so a null ID gives RepositoryItemType.None rather than throwing.
        /// </summary>
        public virtual RepositoryItemType RepositoryItemType => _id != null ? _id.Type : RepositoryItemType.None;

        public Task<string> GetNameAsync() => Task.FromResult(_name);

        public Task<string> GetDisplayNameAsync() => Task.FromResult(_name);

        public Task<IEnumerable<IRepositoryItem>> GetRelatedRepositoryItemsAsync(RepositoryItemRelationshipType relationshipType, CancellationToken cancellation)
        {
            return Task.FromResult(Enumerable.Empty<IRepositoryItem>());
        }

        public IEnumerable<IRepositoryItem> GetParents(params RepositoryItemType[] itemTypes)
        {
            return Enumerable.Empty<IRepositoryItem>();
        }

        public Task<IEnumerable<T>> GetParentsAsync<T>(CancellationToken cancellation, params RepositoryItemType[] itemTypes)
            where T : class, IRepositoryItem
        {
            return Task.FromResult(Enumerable.Empty<T>());
        }

        public IEnumerable<IRepositoryItem> GetChildren()
        {
            return Enumerable.Empty<IRepositoryItem>();
        }

        public Task<IEnumerable<IRepositoryItem>> GetChildrenAsync(CancellationToken cancellation)
        {
            // Built on GetChildren, so the sync and async forms give the same empty result.
            return Task.FromResult(GetChildren());
        }

        public int CompareTo(IRepositoryItem other)
        {
            // A null other sorts this item after it (1). Otherwise a null own ID sorts this item
            // first (-1), and two IDs compare by ItemID.CompareTo. For example, an item whose ID
            // is null compared with any non-null other gives -1.
            return other == null ? 1 : _id == null ? -1 : _id.CompareTo(other.ID);
        }

        public override string ToString()
        {
            // Name and DisplayName pass a null name through, but ToString turns it into an empty
            // string.
            return _name ?? string.Empty;
        }
    }
}
