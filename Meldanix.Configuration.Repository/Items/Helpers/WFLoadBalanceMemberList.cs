/*
 * Holds the members of a load-balancing set as database IDs of a single repository item type,
 * fixed at construction. Add rejects IDs of any other type, so every stored ID is known to belong
 * to MemberType. This is why Contains and GetMembersAsRepositoryItemsAsync can rebuild full
 * ItemIDs from the bare numbers.
 */
using System.Collections.Generic;
using Meldanix.Common;
using Meldanix.Common.Core.Repository;
using Meldanix.Common.Core.Repository.Items;
using System;
using MeldanixConfig = Meldanix.Common.Core.Configuration;
using System.Threading.Tasks;
using System.Threading;

namespace Meldanix.Configuration.Repository.Items.Helpers
{
    public class WFLoadBalanceMemberList : IEnumerable<long>
    {
        /// <summary>
        /// A HashSet, so adding the same ID twice stores it once, and enumeration order is not
        /// defined.
        /// </summary>
        private readonly HashSet<long> _idList = new HashSet<long>();

        public WFLoadBalanceMemberList(Repository repository, RepositoryItemType memberType)
        {
            Repository = repository;
            MemberType = memberType;
        }

        public Repository Repository { get; private set; }
        public RepositoryItemType MemberType { get; private set; }

        public void Add(MeldanixConfig.ItemID id)
        {
            // Throws rather than skipping, so a mixed-type ID never gets stored silently.
            if (id.Type != MemberType)
            {
                throw new InvalidOperationException();
            }

            _idList.Add(id.DatabaseID);
        }

        public bool Contains(IRepositoryItem item)
        {
            // An item of another type can never be a member, so the set is not checked for it.
            if (MemberType != item.ID.Type)
            {
                return false;
            }
            return _idList.Contains(item.ID.DatabaseID);
        }

        public async Task<IEnumerable<IRepositoryItem>> GetMembersAsRepositoryItemsAsync(CancellationToken cancellation)
        {
            var objectList = new RepositoryItemSortedList();

            // Loads one item at a time, each awaited in turn, and skips IDs whose lookup returns
            // null, so the result can be shorter than the ID set.
            foreach (var id in _idList)
            {
                var obj = await Repository.TryGetRepositoryItemAsync<RepositoryItem>(new MeldanixConfig.ItemID(MemberType, id), cancellation);
                if (obj != null)
                {
                    objectList.Add(obj);
                }
            }

            // RepositoryItemSortedList decides the order, not the HashSet.
            return objectList;
        }

        public bool Any()
        {
            return _idList.Count > 0;
        }

        public IEnumerator<long> GetEnumerator()
        {
            return _idList.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _idList.GetEnumerator();
        }
    }
}
