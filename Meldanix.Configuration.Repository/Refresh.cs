using System.Collections.Generic;
using Meldanix.Configuration.Repository.Items;

namespace Meldanix.Configuration.Repository
{
    /// <summary>
    /// Options used when refreshing the local repository cache
    /// </summary>
    public class RefreshRepositoryOptions
    {
        /// <summary>
        /// When true, will only fetch new items from the local repository cache.
        /// </summary>
        public bool OnlyIncludeNewItems { get; set; }

        /// <summary>
        /// When not null, will fetch only the sub tree of the repository below root node for this node.
        /// </summary>
        public RepositoryItem ScopeRefreshToItem { get; set; }
    }

    /// <summary>
    /// Results from a repository refresh.
    /// </summary>
    public class RefreshModificationResult
    {
        /// <summary>
        /// Constructor
        /// </summary>
        internal RefreshModificationResult()
        {
            // All three lists start empty and are never null after construction, so Update can
            // append to them without checking.
            AddedItems = new List<RepositoryItem>();
            UpdatedItems = new List<RepositoryItem>();
            DeletedItems = new List<RepositoryItem>();
        }

        /// <summary>
        /// Get all items affected in a high parent relationship via collecting all items inside other.
        /// </summary>
        /// <param name="other"></param>
        public void Update(RefreshModificationResult other)
        {
            // A null result is ignored, so results can be merged without checking for null first.
            if (other == null)
            {
                return;
            }

            // Items are appended without removing duplicates, so an item reported by more than one
            // merged result appears more than once.
            AddedItems.AddRange(other.AddedItems);
            UpdatedItems.AddRange(other.UpdatedItems);
            DeletedItems.AddRange(other.DeletedItems);
        }

        /// <summary>
        /// Items added since last refresh
        /// </summary>
        public List<RepositoryItem> AddedItems;

        /// <summary>
        /// Items updated since last refresh
        /// </summary>
        public List<RepositoryItem> UpdatedItems;

        /// <summary>
        /// Items deleted since last refresh
        /// </summary>
        public List<RepositoryItem> DeletedItems;
    }
}
