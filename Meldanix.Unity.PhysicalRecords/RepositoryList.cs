/*
 * Lets callers list and look up physical records repositories for the current user.
 * RepositoryListImplementation answers every member from the application's per-user cache. On a
 * cache miss it asks the physical records service, then stores the answer back in the cache.
 * Count, the indexer, CopyTo, enumeration and the fallback of Contains all go through
 * GetRepositories, which holds the whole list. Find by ID or name first checks the single cached
 * items and otherwise queries the service for just that one key.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Meldanix.Unity.Extensions;
using Meldanix.Unity.PhysicalRecords.Services;

namespace Meldanix.Unity.PhysicalRecords
{
    /// <summary>
    /// A collection of repositories that are configured for Physical Records.
    /// </summary>
    public class RepositoryList : SearchableIndexedList<Repository>
    {
        /// <summary>
        /// The constructor is internal, so only types in this assembly, such as the implementation
        /// below, can derive from this list.
        /// </summary>
        internal RepositoryList()
            : base()
        {
        }
    }

    internal class RepositoryListImplementation : RepositoryList, IEnumerable
    {
        #region Properties

        public override int Count
        {
            get
            {
                // Any first read, even Count, may load the full repository list from the service.
                return GetRepositories().Count;
            }
        }

        /// <summary>
        /// Gets the repository at the specified index.
        /// </summary>
        public override Repository this[int index]
        {
            get
            {
                return GetRepositories()[index];
            }
        }

        /// <summary>
        /// Gets the application.
        /// </summary>
        private Application Application { get; }

        #endregion

        public RepositoryListImplementation(Application app)
            : base()
        {
            Application = app;
        }

        /// <summary>
        /// A null item is never contained.
        /// </summary>
        public override bool Contains(Repository item)
        {
            if (item == null)
            {
                return false;
            }

            Repository cachedItem;
            // When a repository with the same ID is cached, the answer comes only from comparing
            // the item with that cached instance, and the full list is not scanned.
            if (Application.TryGetUserItem(item.ID, out cachedItem))
            {
                return EqualityComparer<Repository>.Default.Equals(item, cachedItem);
            }

            return GetRepositories().Contains(item);
        }

        public override void CopyTo(Repository[] array, int arrayIndex)
        {
            if (array == null)
            {
                throw new ArgumentNullException("array");
            }

            if (arrayIndex < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex");
            }

            // An arrayIndex equal to array.Length passes these checks. The underlying list's
            // CopyTo then decides whether the array has enough room.
            if (arrayIndex > array.Length)
            {
                throw new ArgumentException("arrayIndex");
            }

            GetRepositories().CopyTo(array, arrayIndex);
        }

        public override Repository Find(long id)
        {
            // Zero and negative IDs return null without touching the cache or the service.
            if (id <= 0)
            {
                return null;
            }
            Repository repo;
            if (!Application.TryGetUserItem(id, out repo))
            {
                // Delegate to the service access layer
                IPhysicalRecordsServiceAccess svcAccess = Application.CoreContext.PhysicalRecordsServiceAccess;
                // Find the repository on the server
                List<long> ids = new List<long>();
                ids.Add(id);
                RepositoryList repoList = svcAccess.GetRepositorysByIdsOrNames(ids, null);
               
                // repo stays null if the service returns no list or no match for the ID. It is
                // still passed to AddItemToCache.
                repo = repoList?.Find(id);

                Application.AddItemToCache(repo);
            }
            return repo;
        }

        public override Repository Find(string name)
        {
            // Null or empty names return null without touching the cache or the service.
            if (string.IsNullOrEmpty(name))
            {
                return null;
            }
            Repository repo;
            if (!Application.TryGetUserItem(name, out repo))
            {
                // Delegate to the service access layer
                IPhysicalRecordsServiceAccess svcAccess = Application.CoreContext.PhysicalRecordsServiceAccess;
                // Find the repository on the server
                List<string> names = new List<string>();
                names.Add(name);
                RepositoryList repoList = svcAccess.GetRepositorysByIdsOrNames(null, names);
               
                // The service is queried with only the name, so the lookup here is by that same
                // name.
                repo = repoList?.Find(name);

                Application.AddItemToCache(repo);
            }
            return repo;
        }

        public override IEnumerator<Repository> GetEnumerator()
        {
            return GetRepositories().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        // Gets the repositories, from the user cache when available
        private IList<Repository> GetRepositories()
        {
            IList<Repository> locs;
            // On a miss, the full list is fetched once and cached, so later members reuse it while
            // the cache entry lasts.
            if (!Application.TryGetUserList(out locs))
            {
                 // Delegate to the service access layer
                IPhysicalRecordsServiceAccess svcAccess = Application.CoreContext.PhysicalRecordsServiceAccess;
                // Find the repositories on the server
                locs = svcAccess.GetRepositories();

                Application.AddUserListToCache(locs);
            }
            return locs;
        }
    }
}
