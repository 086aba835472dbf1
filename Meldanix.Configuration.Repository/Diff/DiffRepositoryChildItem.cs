/*
 * Pairs a child repository item with the DiffGroupKey that limits which children it is matched
 * against; without a key it gets DiffGroupKey.None.
 */
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository.Diff {
    public class DiffRepositoryChildItem {
        public DiffRepositoryChildItem(RepositoryItem item)
            : this(item, DiffGroupKey.None) {
        }

        public DiffRepositoryChildItem(RepositoryItem item, DiffGroupKey groupKey) {
            Item = item;
            GroupKey = groupKey;
        }

        public RepositoryItem Item { get; private set; }
        public DiffGroupKey GroupKey { get; private set; }
    }
}
