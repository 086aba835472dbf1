using System;
using System.Collections.Generic;

namespace Meldanix.Core.Text
{
    /// <summary>
    /// Cached sorted page reference list for a document revision;
    /// these entries are cached at the object level to allow for quick location
    /// of a line when the search needs to decompress a given page.
    /// </summary>
    internal class PageReferenceCacheItem : SortedDictionary<long, PageReference>
    {
        #region members
        
        private DateTime _lastAccessed;
        #endregion

        #region constructors

        /// <summary>
        /// Constructor
        /// </summary>
        internal PageReferenceCacheItem()
            : base()
        {
            // A new item counts as just accessed, so it is not the first to be evicted.
            _lastAccessed = DateTime.Now;
        }
#endregion

        #region properties

        /// <summary>
        /// marks last access time
        /// </summary>
        internal DateTime LastAccessed
        {
            get { return _lastAccessed; }
            set { _lastAccessed = value; }
        }

        #endregion
    }
}
