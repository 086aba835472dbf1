/*
 * Wraps a repository path for diffing: the compared item is the path's target, and ID, name,
 * repository and type are all read from it. A lone item is wrapped as a one-element path in its
 * own repository. The group key defaults to DiffGroupKey.None and appears in ToString only when
 * set.
 */
using System.Linq;
using System.Threading.Tasks;
using Meldanix.Configuration.Repository.Items;
using Meldanix.Common.Core;
using Meldanix.Common.Core.Configuration;
using Meldanix.Common.Core.Repository;

namespace Meldanix.Configuration.Repository.Diff {
    public class DiffRepositoryItem {
        public DiffRepositoryItem(RepositoryItem item)
            : this(item, DiffGroupKey.None) {
        }

        public DiffRepositoryItem(RepositoryItem item, DiffGroupKey groupKey)
            : this(new RepositoryPath(item.Repository, new RepositoryItem[] { item }), groupKey) {
        }

        public DiffRepositoryItem(RepositoryPath itemPath)
            : this(itemPath, DiffGroupKey.None) {
        }

        public DiffRepositoryItem(RepositoryPath itemPath, DiffGroupKey groupKey) {
            ItemPath = itemPath;
            GroupKey = groupKey;
        }

        public ItemID ID {
            get { return Item.ID; }
        }

        public string DisplayName {
            get { return Item.DisplayName; }
        }

        public Repository Repository {
            get { return Item.Repository; }
        }

        public RepositoryItem Item {
            // The explicit cast throws if the path's target is not a RepositoryItem.
            get { return (RepositoryItem) ItemPath.TargetRepositoryItem; }
        }

        public RepositoryPath ItemPath { get; private set; }

        public RepositoryItemType RepositoryItemType {
            get { return Item.RepositoryItemType; }
        }

        public DiffGroupKey GroupKey { get; private set; }

        /// <summary>
        /// Compares this item, given its ancestors (its path without the last entry), against the
        /// other item's full path. DiffProcess uses the result to decide matches.
        /// </summary>
        public Task<DiffResultType> DiffCompareAsync(DiffRepositoryItem other) {
            return Item.DiffCompareAsync(ItemPath.CreatePathWithoutLastItem().Cast<RepositoryItem>().ToArray(), other.ItemPath);
        }

        public override string ToString() {
            if(GroupKey == DiffGroupKey.None) {
                return Item.ToString();
            }
            return Item.ToString() + " (group key: " + GroupKey + ")";
        }
    }
}
